using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Threading;

namespace Lanritra
{	
  public class buttonas : System.Windows.Forms.UserControl
  {
    
    private System.ComponentModel.IContainer components;
    private Color backColor, fontColor, btnColor, hoverColor;
    private string text;
    private Color txt_spalva;
    private float scale, trans, i;
    private SolidBrush brush;
    private Font verdanaFont;
    private Rectangle rect;
    private StringFormat strform;
    private SolidBrush solidBrush;
    private Point[] points;
    private AutoResetEvent autoResetEvent;
    
    protected override void Dispose( bool disposing ) {
      if( disposing ) {
        if( components != null ) {
          components.Dispose();
        }
        //atlaisvinam piesimo resursus, kai Piesti ju nebenaudoja
        lock (this.brush) {
          this.brush.Dispose();
          this.verdanaFont.Dispose();
          this.strform.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    
    private void InitializeComponent() {
      this.SuspendLayout();
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Name = "buttonas";
      this.Size = new System.Drawing.Size(74, 23);
      this.Load += new EventHandler(this.buttonas_Load);
      this.Resize += new EventHandler(this.buttonas_Load);
      this.MouseClick += new MouseEventHandler(this.buttonas_MouseClick);
      this.MouseEnter += new EventHandler(this.buttonas_MouseEnter);
      this.MouseLeave += new EventHandler(this.buttonas_MouseLeave);
      this.ResumeLayout(false);
    }

    public override string Text{
      get{ return base.Text; }
      set{ this.text = value; base.Text = value; this.Invalidate(); }
    }
    
    
    public buttonas()
    {
      backColor = ColorTranslator.FromHtml("#fdca00");
      fontColor = Color.White;
      btnColor = ColorTranslator.FromHtml("#0060aa");
      hoverColor = ColorTranslator.FromHtml("#e60003");
      //
			// Vidiniai kintamieji
			//

			//saugo mygtuko teksta
			this.text = "";

			//tekstas sitoje spalvoje
			this.txt_spalva = this.fontColor;

			//mygtuko pradinis dydis 100%
			this.scale = 1f;

			//animacijos progresas
			this.i = 0f;

			//mygtuko pusskaidrumas
			this.trans = 1f;
			//---


			//
			// reikalingi optimziacijai
			//
        InitializeComponent();
      // Set after InitializeComponent, which would otherwise leave the Window colour.
      this.BackColor = backColor;
			//pelytes grafikos tipas
			this.Cursor = Cursors.Hand;
			//pakeitus dydi perpiesiam visa mygtuka
			this.ResizeRedraw = true;

			//signalizuoja, kad jokia paspaudimo animacija nevyksta
			this.autoResetEvent = new AutoResetEvent(true);

			//mygtuko spalva
			this.brush = new SolidBrush(this.btnColor);

			//mygtuko teksto stillius
			verdanaFont = new Font("Verdana", 10);

			//stringo teksto formatavimas
			this.strform = new StringFormat();
			this.strform.Alignment = StringAlignment.Center;
			this.strform.LineAlignment = StringAlignment.Center;
		}
		
		//override the onpaint method, so we can do our own drawing on the component
		protected override void OnPaint(PaintEventArgs e) {
			Piesti();
		}

		/// <summary>
		/// Draws through CreateGraphics, not the paint arguments, so the worker thread in Klikas
		/// can call it directly.
		/// </summary>
		private void Piesti() {
			Graphics g = null;
			Matrix matrix = null;
			//on a try block, because there's a null pointer exception when the form is closed and the thread handle's it;
			//the lock lets the UI thread and the Klikas worker draw one at a time, as they share the brushes
			lock (this.brush) try {
				//sukuriame grafikos objektus
				g = this.CreateGraphics();
				g.Clear(this.backColor);

				// A new brush is made on each draw because txt_spalva changes on hover.
				this.solidBrush = new SolidBrush(txt_spalva);
				//teksto pielinimas transformuoja viksi sukant nuo centro
				matrix = new Matrix();
				// Offsetting by half the lost size keeps the scaled shape centred; at Width 74 and
				// scale 0.5 the shift is 74 * 0.5 / 2 = 18.5.
				matrix.Translate(this.Width * (1f - this.scale) / 2f,
						  this.Height * (1f - this.scale) / 2f);

				//mygtukas su translate matrica
				matrix.Scale(this.scale, this.scale);
				g.Transform = matrix;

				//antialising trina krastines
				g.SmoothingMode = SmoothingMode.AntiAlias;

				//piesiam mygtuka
				g.FillClosedCurve(this.brush, this.points, FillMode.Alternate, 0.5f);

				//uzrasom tekstuka
				g.DrawString(this.text, this.verdanaFont, this.solidBrush,
						  this.rect, this.strform);
			} catch {
			} finally {
				//freeinam grafikos resursus buhuuu
				if (matrix != null) matrix.Dispose();
				if (this.solidBrush != null) this.solidBrush.Dispose();
				if (g != null) g.Dispose();
			}
		}

		private void buttonas_MouseEnter(object sender, System.EventArgs e) {
			//teksto spalvos pakeitimas
			this.txt_spalva = this.hoverColor;
			//trigerisame onpaint metoda (tiesiog sukviecia onpaint metoda)
			this.Invalidate();
		}

		private void buttonas_MouseLeave(object sender, System.EventArgs e) {
			//nustatome teksto spalvos pradinius duomenis
			this.txt_spalva = this.fontColor;
			//trigerisame onpaint metoda
			this.Invalidate();
		}

		private void buttonas_MouseClick(object sender, MouseEventArgs e) {
			//pasisandinam darba
			ThreadPool.QueueUserWorkItem(new WaitCallback(Klikas), this.autoResetEvent);
		}

		private void Klikas(object state) {
			//kintamieji procentams/delta laikui skaiciuoti
			float tik2, tik1, delta;

			//kintamieji 20% 100%
			float sumazinti = 0.2f, dydis = 1f;

			//laukiam, kol baigsis ankstesnio paspaudimo animacija
			((AutoResetEvent)state).WaitOne();

			//is pradziu kintamasis turi buti nustatytas kaip absoliutus laikas
			tik2 = Utility.Timer(DirectXTimer.GetAbsoluteTime);

			//sumazinam dydi
			delta = 0;
			tik1 = 0;
			i = 0;

			// Each click starts from full size, once the earlier click's animation has ended.
			scale = 1f;
			// Shrinking steps only after more than 0.0025 s of accumulated time and removes 3 * i
			// each step, stopping once scale reaches 0.2.
			while (scale > sumazinti) {
				//25% - 0.025 sekundziu per zingsni maksimumas
				if (i > 0.025f / 10 && scale > sumazinti) {
					//nekontroliuojame disproporciju nuo ekrano refreshrate
					if (i < 1) {
						scale -= 3f * i;
					}

					i = 0;

					Piesti();
				}

				tik1 = tik2;
				tik2 = Utility.Timer(DirectXTimer.GetAbsoluteTime);
				delta = tik2 - tik1;
				if (i < 0.5) {
					i += delta;
				//enter sleeping, so die if the app is closed 1 animationc has passed
				} else {
					// A gap of 0.5 s or more is cut to 0.025, so after a stall the next step
					// shrinks by 0.075 instead of jumping.
					i = 0.025f;
				}
			}

			// Clearing i and re-reading the timer keeps time spent in the shrinking phase out of
			// the growing phase.
			i = 0;
			//atstatome kintamuosius
			tik2 = Utility.Timer(DirectXTimer.GetAbsoluteTime);

			//didinam
			while (scale < dydis) {
				//25% - 0.025 sekundziu per zingsni maksimumas
				if (i > 0.025f / 10 && scale < dydis) {
					scale += 3f * i;
					trans -= 3f * i / 2;
					i = 0;

					Piesti();
				}

				tik1 = tik2;
				tik2 = Utility.Timer(DirectXTimer.GetAbsoluteTime);
				if (i < 0.5) {
					i += tik2 - tik1;
				//enter sleeping, so die if the app is closed 1 animationc has passed
				} else {
					// The growing phase caps a long gap the same way, so the next step grows by
					// 0.125.
					i = 0.041666668f;
				}
			}

			//kolkas viskas
			scale = dydis;
			trans = 0.42857143f;

			//piesimai paskutiniai
			Piesti();

			//pranesame darbu gijai kad baige darba
			((AutoResetEvent)state).Set();
		}

		private void buttonas_Load(object sender, System.EventArgs e){
			this.rect = new Rectangle(0, 0, this.Width, this.Height);
			int w = this.Width, h = this.Height, insetX = 10, insetY = 2;
			// With the default 74x23 size the eight points are (10,2), (37,0), (64,2), (74,11),
			// (64,21), (37,23), (10,21) and (0,11).
			this.points = new Point[] { new Point(insetX, insetY), new Point(w / 2, 0),
					 new Point(w - insetX, insetY), new Point(w, h / 2),
					 new Point(w - insetX, h - insetY), new Point(w / 2, h), 
					 new Point(insetX, h - insetY), new Point(0, h / 2)
				  };
		}
		
  }
}
