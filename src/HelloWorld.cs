/*
 * Plays a timed full-screen show by repainting the form over and over: each Paint works out the
 * ticks elapsed since construction, picks a scene by time band, draws it, and calls Invalidate so
 * another Paint follows at once. Scenes draw growing text, rotating gradient boxes, embedded image
 * resources, the StarField and StarFieldFinal animations, and images run through fade. Two hidden
 * media controls play an audio file and, in one band, a video from the data folder. Fields created
 * on first use carry state from one paint to the next. After the last band the application exits,
 * and Escape exits at any time.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.IO;

namespace HelloWorld
{
	///	<summary>Full-screen animated greeting with music, video and scrolling credits.</summary>
	public class HelloWorld : Form
	{
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Tick count taken at construction. Ticks are 100 ns, so 10,000,000 ticks make one second
		/// and the show ends after 1,150,000,000 ticks, 115 seconds.
		/// </summary>
		private long timer;
		/// <summary>
		/// Loaded on the first paint after 610,000,000 ticks, then disposed and set to null once
		/// the road band begins.
		/// </summary>
		private Image img = null;
		private Image img2 = null;
		private Image img3 = null;
		/// <summary>
		/// Both star fields are built on the first paint of their band, so their own clock starts
		/// then; starField2 is shared by two bands.
		/// </summary>
		private StarField	 starField1 = null;
		private StarFieldFinal starField2 = null;
		private AxWMPLib.AxWindowsMediaPlayer Lydfaen;
		private AxWMPLib.AxWindowsMediaPlayer videoTing;
		/// <summary>
		/// Cleared while the title shows, set once img3 has been flipped, and also picks the car's
		/// x position.
		/// </summary>
		private bool carTurned = false;
		/// <summary>
		/// Vertical shift of the road image, kept between 0 and 153.
		/// </summary>
		private int roadOffset =0;
		public HelloWorld()
		{
			// Must run first, because it creates Lydfaen, which the URL assignment below uses.
			InitializeComponent();

			// no background repaint
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.DoubleBuffer, true);

			// turn off cursor
			Cursor.Hide();

			// Adds a backslash only when StartupPath lacks one, then hands the audio file to the
			// hidden Lydfaen control.
			Lydfaen.URL = Application.StartupPath + (Application.StartupPath.EndsWith("\\")?"":"\\") + "data\\robots.mp3";

			// start timer
			timer = DateTime.Now.Ticks;
		}

		///	<summary>Clean up any resources being used.</summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
				if (components != null) 
					components.Dispose();
			base.Dispose( disposing );
		}

		///	<summary>Required method for Designer support - do not modify
		///	the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HelloWorld));
			this.Lydfaen = new AxWMPLib.AxWindowsMediaPlayer();
			this.videoTing = new AxWMPLib.AxWindowsMediaPlayer();
			((System.ComponentModel.ISupportInitialize)(this.Lydfaen)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.videoTing)).BeginInit();
			this.SuspendLayout();
			// 
			// Lydfaen
			// 
			this.Lydfaen.Enabled = true;
			this.Lydfaen.Location = new System.Drawing.Point(250, 250);
			this.Lydfaen.Name = "Lydfaen";
			this.Lydfaen.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("Lydfaen.OcxState")));
			this.Lydfaen.Size = new System.Drawing.Size(300, 200);
			this.Lydfaen.TabIndex = 1;
			this.Lydfaen.Visible = false;
			// 
			// videoTing
			// 
			this.videoTing.Enabled = true;
			this.videoTing.Location = new System.Drawing.Point(350, 264);
			this.videoTing.Name = "videoTing";
			this.videoTing.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("videoTing.OcxState")));
			this.videoTing.Size = new System.Drawing.Size(300, 200);
			this.videoTing.TabIndex = 2;
			this.videoTing.Visible = false;
			// 
			// HelloWorld
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 270);
			this.Controls.Add(this.videoTing);
			this.Controls.Add(this.Lydfaen);
			this.Name = "HelloWorld";
			this.Text = "Hello World";
			this.TopMost = true;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HelloWorld_KeyPress);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.HelloWorld_Paint);
			((System.ComponentModel.ISupportInitialize)(this.Lydfaen)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.videoTing)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Windows Forms and the hosted ActiveX controls need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Blocks until Application.Exit is called by the last band or by Escape.
			Application.Run(new HelloWorld());
		}

		/// <summary>
		/// Bands are tested in order, so the first upper bound above the elapsed time wins; at 12.5
		/// s, calc_timer is 125,000,000, which fails &lt; 80,000,000 and picks the welcome band.
		/// The Invalidate at the end keeps the animation going.
		/// </summary>
		private void HelloWorld_Paint(object sender, PaintEventArgs e)
		{
			// calculate real working time
			long calc_timer= DateTime.Now.Ticks - timer;

			// For the first 8 s the font grows by 12 + t/670000, capped at 60, while the text
			// moves toward (200, 325); at 2 s, t = 20,000,000 gives size 41 at (125, 200).
			if (calc_timer<80000000)
			{
				// write Hello World
				using (Font font = new Font("monospaced", Math.Min(12+calc_timer/670000,60))) e.Graphics.DrawString("Hello World", font,Brushes.Yellow, Math.Min(calc_timer/160000,200),Math.Min(calc_timer/100000,325));
			} else if (calc_timer<180000000) {
				// write Welcome to the gathering 2005 - we are the robots

				// colored rectangles
				Brush b = new LinearGradientBrush(new Rectangle(0,0,325,300),Color.Red, Color.Yellow,calc_timer);
				// Each brush above takes calc_timer as its angle in degrees, so the gradients turn
				// on every paint; Width and Height pin the boxes to the corners.
				e.Graphics.FillRectangle(b,Width-210,10,200,200);

				Brush c = new LinearGradientBrush(new Rectangle(0,0,300,300),Color.Green, Color.Yellow,calc_timer);
				e.Graphics.FillRectangle(c,10, Height-210,200,200);

				Brush d = new LinearGradientBrush(new Rectangle(0,0,100,500),Color.Blue, Color.White,calc_timer);
				e.Graphics.FillRectangle(d,10,10,200,200);

				Brush f = new LinearGradientBrush(new Rectangle(0,0,300,300),Color.Black, Color.White,calc_timer);
				e.Graphics.FillRectangle(f,Width-210, Height-210,200,200);
				b.Dispose(); c.Dispose(); d.Dispose(); f.Dispose();

				// welcome
				using (Font font = new Font("monospaced", 30)) e.Graphics.DrawString("Welcome", font,Brushes.YellowGreen, 275,220);
				// The words appear one after another, half a second apart, starting after 9 s.
				if (calc_timer>90000000) using (Font font = new Font("monospaced", 20)) e.Graphics.DrawString("to", font,Brushes.Blue, 325,270);
				if (calc_timer>95000000) using (Font font = new Font("monospaced", 35)) e.Graphics.DrawString("the gathering", font,Brushes.Orange, 255,300);
				if (calc_timer>100000000) using (Font font = new Font("monospaced", 40)) e.Graphics.DrawString("2005", font,Brushes.White, 525,350);
				if (calc_timer>105000000) using (Font font = new Font("monospaced", 20)) e.Graphics.DrawString("- we are the robots", font,Brushes.Silver, 425,550);
			}
			else if (calc_timer<250000000) 
			{
				// draw splash with star trails behind tree
				using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("HelloWorld.splash.jpg"))
				using (Image splash = Image.FromStream(s))
					e.Graphics.DrawImage(splash,0,0,Width,Height);

				// Both images are read from embedded resources again on every paint.
				Stream s1= Assembly.GetExecutingAssembly().GetManifestResourceStream("HelloWorld.baum.gif" );
				Stream s2= Assembly.GetExecutingAssembly().GetManifestResourceStream("HelloWorld.stjerne.gif" );
				Image tree= Image.FromStream(s1);
				Image star= Image.FromStream(s2);

				// A fresh Random on each paint scatters the stars anew, so they flicker.
				Random rnd = new Random();
				// One star is drawn per 1,000,000 ticks past 18 s; at 20 s that is 20 stars. The
				// tree is drawn afterwards, so it covers them.
				for (long i=180000000;i<calc_timer;i+=1000000)
				{
					e.Graphics.DrawImage(star,Width-tree.Width-100+rnd.Next(500),rnd.Next(tree.Height+50),star.Width,star.Height);
				}
				e.Graphics.DrawImage(tree,Width-tree.Width-25,25,tree.Width,tree.Height);
				tree.Dispose(); star.Dispose(); s1.Dispose(); s2.Dispose();
			}
			else if (calc_timer<300000000) 
			{
				// start star flying under all objects
				if (starField1==null)
					starField1=new StarField(DateTime.Now.Ticks, Height,Width, 750, 750, 50);
				starField1.DrawStarField(e.Graphics,DateTime.Now.Ticks);
	
				// write 'you need'
				using (Brush shade = new SolidBrush(Color.FromArgb(127,0,0,0))) e.Graphics.FillRectangle(shade,360,340,350,85);
				// The half-transparent black box (alpha 127) behind the text keeps it readable
				// over the stars.
				using (Font font = new Font("monospaced", 50)) e.Graphics.DrawString("You need:", font,Brushes.White, 375,350);
			}
			else if (calc_timer<600000000) 
			{
				// continue star flying under all objects
				if (starField2==null)
					starField2=new StarFieldFinal(DateTime.Now.Ticks, Height,Width, 1000, 1000, 45);

				// Each fade call gets the time since its slot began and the slot's length: 3 s
				// image slots alternate with 1.5 s plus-sign slots.
				starField2.DrawStarField(e.Graphics,DateTime.Now.Ticks);
				
				// fading images
				if (calc_timer<330000000) fade(e.Graphics,"gobil.gif",calc_timer-300000000, 30000000);
				else if (calc_timer<345000000) fade(e.Graphics,"pluss.gif", calc_timer-330000000, 15000000);
				else if (calc_timer<375000000) fade(e.Graphics,"terninger.gif", calc_timer-345000000, 30000000);
				else if (calc_timer<390000000) fade(e.Graphics,"pluss.gif", calc_timer-375000000, 15000000);
				else if (calc_timer<420000000) fade(e.Graphics,"baum.gif", calc_timer-390000000, 30000000);
				else if (calc_timer<435000000) fade(e.Graphics,"pluss.gif", calc_timer-420000000, 15000000);
				else if (calc_timer<465000000) fade(e.Graphics,"bass.gif", calc_timer-435000000, 30000000);
				else if (calc_timer<480000000) fade(e.Graphics,"pluss.gif", calc_timer-465000000, 15000000);
				else if (calc_timer<580000000) {
					// URL stays empty until it is first set, so the video is shown and started
					// only once, from 48 s.
					if (videoTing.URL.Length<1) {
						videoTing.Visible=true;
						videoTing.URL = Application.StartupPath + (Application.StartupPath.EndsWith("\\")?"":"\\") + "data\\flamme.avi";}
				} else if (calc_timer<600000000)
				{
					// Hides the video again for the last 2 s of the band.
					videoTing.Visible=false;
					using (Brush shade = new SolidBrush(Color.FromArgb(127,0,0,0))) e.Graphics.FillRectangle(shade,360,340,350,85);
					using (Font font = new Font("monospaced", 50)) e.Graphics.DrawString("You get:", font,Brushes.White, 375,350);
				}
			}
			else if (calc_timer<735000000) 
			{
				// contine star flying under all objects
				if (starField2==null)
					starField2=new StarFieldFinal(DateTime.Now.Ticks, Height,Width, 1000, 1000, 45);

				starField2.DrawStarField(e.Graphics,DateTime.Now.Ticks);
				
				// zoom image in the backgound
				if (calc_timer>610000000)
				{ 
					if (img==null) img= Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("HelloWorld.bil.png" ));
					// Scaling grows linearly over 6 s and is then capped; at 640,000,000 ticks,
					// Width*30,000,000/60,000,000 gives half size. Multiplying before dividing
					// keeps the long arithmetic from truncating to zero.
					int w=Math.Min((int)(img.Width*(calc_timer-610000000)/60000000),img.Width);
					int h=Math.Min((int)(img.Height*(calc_timer-610000000)/60000000),img.Height);

					// Subtracting the scaled size from the form size and halving centres the
					// image.
					e.Graphics.DrawImage(img,(this.Width-w)/2, (this.Height-h)/2 ,w,h);
				}
				if (calc_timer>675000000)
				{
					using (Font font = new Font(FontFamily.GenericMonospace,50,FontStyle.Bold)) e.Graphics.DrawString("Rånebil in outer space",font, Brushes.Yellow, 20,20);
					carTurned=false;
				}
			}
			else if (calc_timer<850000000) 
			{
				//clean up
				if (img!=null) img.Dispose();
				img= null;
				// flying car 
				if (img2==null) img2 = System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("HelloWorld.vei.gif" ));
				if (img3==null) img3 = System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("HelloWorld.bil.gif" ));
				// set position
				roadOffset=(int)(20*(calc_timer-800000000)/500000);
				// At 820,000,000 ticks the shift is 20*20,000,000/500,000 = 800, and 800 % 154 =
				// 30. Before 800,000,000 the result is negative, so the next line flips its sign.
				roadOffset%=154;
				if (roadOffset<0) roadOffset=-roadOffset;
				// The road is stretched 154 px taller than the form, so a shift of up to 153 px
				// still covers the bottom edge.
				e.Graphics.DrawImage(img2,0,(-roadOffset),this.Width,this.Height+154);
				// RotateFlip changes the image itself, so carTurned limits it to one flip.
				if (calc_timer>800000000 && !carTurned) {img3.RotateFlip(RotateFlipType.Rotate180FlipNone);carTurned=true;}
				// The car stands at x 535 until it is flipped, then at x 255.
				e.Graphics.DrawImage(img3,carTurned?255:535,300);
			}
			else if (calc_timer<1150000000) 
			{
				// credits
				System.Drawing.StringFormat center=new StringFormat();
				center.Alignment=StringAlignment.Center;
				// j starts at 900 and falls one pixel per 150,000 ticks, about 67 px per second;
				// each credit line sits at a fixed offset from j, so all of them scroll together.
				int j= (int)(900-(calc_timer-850000000)/150000);

				//credits :-)
				using (Font font = new Font(FontFamily.GenericMonospace,24)) e.Graphics.DrawString("BelnoRen - Rånebil HOWTO",font, Brushes.WhiteSmoke, this.Width/2,j,center);
				using (Font font = new Font(FontFamily.GenericMonospace,16)) e.Graphics.DrawString("Greetings to nightowl",font, Brushes.WhiteSmoke, this.Width/2,j+350,center);
				using (Font font = new Font(FontFamily.GenericMonospace,24,FontStyle.Bold)) e.Graphics.DrawString("SCHPENNA?",font,Brushes.Coral, this.Width/2,j+610,center);
				using (Font font = new Font(FontFamily.GenericMonospace,18,FontStyle.Bold)) e.Graphics.DrawString("No OpenGL",font,Brushes.WhiteSmoke, this.Width/2,j+830,center);
				using (Font font = new Font(FontFamily.GenericMonospace,18,FontStyle.Bold)) e.Graphics.DrawString("No DirectX",font,Brushes.WhiteSmoke, this.Width/2,j+850,center);
				using (Font font = new Font(FontFamily.GenericMonospace,18,FontStyle.Bold)) e.Graphics.DrawString("Just C# && GDI+.NET",font,Brushes.WhiteSmoke, this.Width/2,j+870,center);
				center.Dispose();
			} else Application.Exit();

			// turn crazy(tm)
			Invalidate();
		}
		private void HelloWorld_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Escape arrives as character 27 through KeyPress.
			if (e.KeyChar==(char)Keys.Escape) Application.Exit(); // if ESC pressed exit app
		}
		/// <summary>
		/// Splits period into thirds: the image grows from nothing, then holds at full size, then
		/// is drawn at period/(timer*1.5) of its size. With period 30,000,000, that is full size at
		/// 20,000,000 and two thirds at the end.
		/// </summary>
		private void fade(Graphics g, string img,long timer, long period)
		{
			// The resource name is the "HelloWorld." prefix plus the file name, and it is loaded
			// again on every call.
			Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("HelloWorld." + img);
			Image i = Image.FromStream(s);
			// The size is worked out left to right in integer arithmetic: for period 30,000,000
			// and timer 5,000,000, Width*timer/period is Width/6, and times 3 gives half size.
			if (timer<period/3) g.DrawImage(i,(this.Width-i.Width*timer/period*3)/2,(this.Height-i.Height*timer/period*3)/2,(i.Width*timer/period*3),(i.Height*timer/period*3));
			else if (timer<(period*2/3)) g.DrawImage(i,(this.Width-i.Width)/2,(this.Height-i.Height)/2,i.Width,i.Height);
			else g.DrawImage(i,(this.Width-i.Width*period/(timer*3/2))/2,(this.Height-i.Height*period/(timer*3/2))/2,(i.Width*period/(timer*3/2)),(i.Height*period/(timer*3/2)));
			// Image and stream are released on every call, since each paint loads them afresh.
			i.Dispose(); s.Dispose();
		}
	}
}
