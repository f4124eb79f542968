using System;
using System.Collections.Generic;
using System.Drawing;
using Xunit;

namespace HelloWorld.Tests
{
	///	<summary>The rules that the star flight rests on.</summary>
	public class StarFieldTests
	{
		/// <summary>Draws the field over red and gives the white pixels; every other pixel must be black.</summary>
		static List<int> Stars(StarField s, long ticks)
		{
			Bitmap b = new Bitmap(400,300);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.Red);
				s.DrawStarField(g, ticks);
			}
			List<int> stars = new List<int>();
			for (int x=0;x<b.Width;x++)
				for (int y=0;y<b.Height;y++)
				{
					int p = b.GetPixel(x,y).ToArgb();
					if (p==Color.White.ToArgb()) stars.Add(y*b.Width+x);
					else Assert.Equal(Color.Black.ToArgb(), p);
				}
			return stars;
		}

		[Fact]
		public void WhiteStarsOnBlackPlacedByTheTicksAlone()
		{
			StarField s = new StarField(0, 300, 400, 200, 200, 50);
			List<int> stars = Stars(s, TimeSpan.TicksPerSecond);
			Assert.NotEmpty(stars);
			Assert.Equal(stars, Stars(s, TimeSpan.TicksPerSecond));
			Assert.NotEqual(stars, Stars(s, 2*TimeSpan.TicksPerSecond));
		}

		[Fact]
		public void StarsComeBackAfterPassingTheViewer()
		{
			StarField s = new StarFieldFinal(0, 300, 400, 200, 200, 50);
			// after 1000 s every star has passed the viewer many times
			Assert.True(Stars(s, 1000*TimeSpan.TicksPerSecond).Count>Stars(s, 0).Count/2);
		}
	}
}
