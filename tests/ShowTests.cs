using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HelloWorld.Tests
{
	///	<summary>Each job of the show, through the form as Main builds it, painted at the scene's time.</summary>
	public class ShowTests
	{
		static readonly Color Navy = Color.Navy, Tree = Color.DarkGreen, Star = Color.Gold, Car = Color.Blue, Zoom = Color.Purple;
		// the whole screen, and the dark box of "You need:" and "You get:"
		static readonly Rectangle All = new Rectangle(0,0,1024,768), Box = new Rectangle(375,350,320,70);

		static HelloWorld Form()
		{
			HelloWorld f = new HelloWorld();
			f.Size = new Size(1024,768);
			return f;
		}

		static FieldInfo Member(string name)
		{
			return typeof(HelloWorld).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
		}

		/// <summary>Sets the show's clock back by seconds, as if started that long ago.</summary>
		static void At(HelloWorld f, double seconds)
		{
			Member("timer").SetValue(f, DateTime.Now.Ticks-(long)(seconds*TimeSpan.TicksPerSecond));
		}

		static Bitmap Paint(HelloWorld f, double seconds, Bitmap b = null)
		{
			At(f, seconds);
			b = b ?? new Bitmap(1024,768);
			f.DrawToBitmap(b, All);
			return b;
		}

		/// <summary>How many opaque pixels of the area, every second one each way, are near the colour.</summary>
		static int Count(Bitmap b, Rectangle r, Color c)
		{
			int n=0;
			for (int x=r.Left;x<r.Right;x+=2)
				for (int y=r.Top;y<r.Bottom;y+=2)
				{
					Color p = b.GetPixel(x,y);
					if (p.A==255 && Math.Abs(p.R-c.R)+Math.Abs(p.G-c.G)+Math.Abs(p.B-c.B)<40) n++;
				}
			return n;
		}

		static bool Is(Bitmap b, int x, int y, Color c)
		{
			return Count(b, new Rectangle(x,y,1,1), c)==1;
		}

		/// <summary>glibc's heap figures: uordblks and hblkhd are the bytes in use.</summary>
		[DllImport("libc")] static extern Malloc mallinfo2();
		struct Malloc { public UIntPtr arena, ordblks, smblks, hblks, hblkhd, usmblks, fsmblks, uordblks, fordblks, keepcost; }

		/// <summary>How many bytes the native heap grows by over twenty paints at seconds. An image or stream
		/// that a paint leaves undisposed stays there until the garbage collector finalizes it.</summary>
		static long Growth(HelloWorld f, double seconds)
		{
			Bitmap b = Paint(f, seconds);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Malloc before = mallinfo2();
			for (int i=0;i<20;i++) f.DrawToBitmap(b, All);
			Malloc after = mallinfo2();
			return (long)after.uordblks+(long)after.hblkhd-(long)before.uordblks-(long)before.hblkhd;
		}

		static void Key(HelloWorld f, char c)
		{
			typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] {new KeyPressEventArgs(c)});
		}

		/// <summary>Runs the show from seconds on, calls act once on the running form, and tells whether
		/// Application.Run returned by itself within five seconds.</summary>
		static bool Run(double seconds, Action<HelloWorld> act)
		{
			HelloWorld f = Form();
			At(f, seconds);
			bool stopped = false;
			int ticks = 0;
			Timer t = new Timer();
			t.Interval = 300;
			t.Tick += delegate {
				if (++ticks==1 && act!=null) act(f);
				else if (ticks>15) {stopped=true; t.Stop(); f.Close();}
			};
			t.Start();
			Application.Run(f);
			t.Dispose();
			return !stopped;
		}

		[Fact]
		public void StartsFullScreenOnTopAndPlaysTheMusic()
		{
			HelloWorld f = new HelloWorld();
			Assert.Equal(FormWindowState.Maximized, f.WindowState);
			Assert.Equal(FormBorderStyle.None, f.FormBorderStyle);
			Assert.True(f.TopMost);
			Assert.Equal(Application.StartupPath + "\\data\\robots.mp3", ((AxWMPLib.AxWindowsMediaPlayer)Member("Lydfaen").GetValue(f)).URL);
			Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "robots.mp3")));
		}

		[Fact]
		public void HelloWorldGrowsAndMovesDown()
		{
			HelloWorld f = Form();
			Rectangle topLeft = new Rectangle(0,0,200,60), below = new Rectangle(200,330,500,90);
			Bitmap early = Paint(f, 0.5), late = Paint(f, 6);
			Assert.True(Count(early, topLeft, Color.Yellow)>0);
			Assert.Equal(0, Count(early, below, Color.Yellow));
			Assert.Equal(0, Count(late, topLeft, Color.Yellow));
			Assert.True(Count(late, below, Color.Yellow)>0);
		}

		[Fact]
		public void WelcomeHasFourCornerSquaresAndItsWordsComeInTurn()
		{
			HelloWorld f = Form();
			Rectangle to = new Rectangle(320,265,60,40), year = new Rectangle(525,350,130,60);
			Bitmap b = Paint(f, 8.5);
			Color topLeft = b.GetPixel(110,110), topRight = b.GetPixel(914,110), bottomLeft = b.GetPixel(110,658), bottomRight = b.GetPixel(914,658);
			Assert.True(topLeft.B==255 && topLeft.R==topLeft.G);
			Assert.True(topRight.R==255 && topRight.B==0);
			Assert.True(bottomLeft.G>=128 && bottomLeft.B==0);
			Assert.True(bottomRight.R==bottomRight.G && bottomRight.G==bottomRight.B);
			Assert.Equal(0, Count(b, to, Color.Blue));
			Assert.Equal(0, Count(b, year, Color.White));
			b = Paint(f, 11);
			Assert.True(Count(b, to, Color.Blue)>0);
			Assert.True(Count(b, year, Color.White)>0);
		}

		[Fact]
		public void TreeGetsMoreStarsAsTimeGoesOn()
		{
			HelloWorld f = Form();
			Rectangle aroundTree = new Rectangle(724,0,300,400);
			Bitmap early = Paint(f, 18.05), b = Paint(f, 20);
			Assert.True(Is(b, 10, 700, Navy));
			Assert.True(Is(b, 900, 200, Tree));
			Assert.True(Count(b, aroundTree, Star)>Count(early, aroundTree, Star));
			// twenty splash images left undisposed hold some 6 MB; disposed, the paints leave some 0.3 MB till the next collection
			Assert.True(Growth(f, 20)<1000000);
		}

		[Fact]
		public void StarFlightCoversTheTreeUnderYouNeed()
		{
			HelloWorld f = Form();
			Bitmap b = Paint(f, 27, Paint(f, 20));
			Assert.Equal(0, Count(b, All, Navy)+Count(b, All, Tree)+Count(b, All, Star));
			Assert.True(Count(b, new Rectangle(0,0,300,300), Color.White)>0);
			Assert.True(Count(b, Box, Color.White)>0);
		}

		[Fact]
		public void ImagesFadeInTurnGrowingStandingAndShrinking()
		{
			HelloWorld f = Form();
			Color[] order = {Color.Red, Color.Magenta, Color.Cyan, Color.Magenta, Tree, Color.Magenta, Color.Orange, Color.Magenta};
			double start = 30;
			for (int i=0;i<order.Length;i++)
			{
				double period = i%2==0 ? 3 : 1.5;
				Assert.True(Is(Paint(f, start+period/2), 512, 384, order[i]), "image " + i);
				start += period;
			}
			// gobil.gif is 300 wide: 150 at 30.5 s, full in the middle second, two thirds at the end
			Assert.False(Is(Paint(f, 30.5), 652, 384, Color.Red));
			Assert.True(Is(Paint(f, 31.5), 652, 384, Color.Red));
			Assert.False(Is(Paint(f, 32.9), 652, 384, Color.Red));
			// twenty gobil.gif images left undisposed hold some 1.2 MB; disposed, the paints leave some 0.1 MB
			Assert.True(Growth(f, 31.5)<400000);
		}

		[Fact]
		public void VideoIsShownWithItsClipThenHiddenForYouGet()
		{
			HelloWorld f = Form();
			AxWMPLib.AxWindowsMediaPlayer video = (AxWMPLib.AxWindowsMediaPlayer)Member("videoTing").GetValue(f);
			f.Show();
			Paint(f, 50);
			Assert.True(video.Visible);
			Assert.Equal(Application.StartupPath + "\\data\\flamme.avi", video.URL);
			Bitmap b = Paint(f, 59);
			Assert.False(video.Visible);
			Assert.True(Count(b, Box, Color.White)>0);
			f.Close();
		}

		[Fact]
		public void CarZoomsInAndGetsItsCaption()
		{
			HelloWorld f = Form();
			Rectangle caption = new Rectangle(20,20,800,70);
			Assert.False(Is(Paint(f, 60.5), 512, 384, Zoom));
			Bitmap half = Paint(f, 64);
			Assert.True(Is(half, 512, 384, Zoom));
			Assert.False(Is(half, 662, 384, Zoom));
			Assert.Equal(0, Count(half, caption, Color.Yellow));
			Bitmap full = Paint(f, 68);
			Assert.True(Is(full, 662, 384, Zoom));
			Assert.True(Count(full, caption, Color.Yellow)>0);
		}

		[Fact]
		public void CarOnTheRoadTurnsAndMovesLeftAt80Seconds()
		{
			HelloWorld f = Form();
			Bitmap before = Paint(f, 78);
			Assert.True(Is(before, 600, 350, Car));
			Assert.True(Is(before, 300, 350, Color.Gray));
			Bitmap after = Paint(f, 82);
			Assert.True(Is(after, 300, 350, Car));
			Assert.True(Is(after, 600, 350, Color.Gray));
		}

		[Fact]
		public void CreditsRiseAndTheShowEndsByItself()
		{
			Assert.True(Count(Paint(Form(), 100), new Rectangle(400,500,224,50), Color.Coral)>0);
			Assert.True(Run(116, null));
		}

		[Fact]
		public void EscQuitsAndOtherKeysDoNot()
		{
			bool runningAfterA = false;
			Assert.True(Run(1, delegate(HelloWorld f) {
				Key(f, 'a');
				runningAfterA = f.Visible;
				Key(f, (char)Keys.Escape);
			}));
			Assert.True(runningAfterA);
		}
	}
}
