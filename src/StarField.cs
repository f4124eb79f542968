using System;
using System.Drawing;

namespace HelloWorld
{
	///	<summary>Stars flying out from the centre toward the viewer, drawn on black.</summary>
	public class StarField
	{
		private long startTicks;
		private int height;
		private int width;
		private int depth;
		private int speed;
		private int[] x;
		private int[] y;
		private int[] z;

		public StarField(long startTicks, int height, int width, int stars, int depth, int speed)
		{
			this.startTicks = startTicks;
			this.height = height;
			this.width = width;
			this.depth = depth;
			this.speed = speed;

			// every star gets a random place and a distance between 1 and depth once
			Random rnd = new Random();
			x = new int[stars];
			y = new int[stars];
			z = new int[stars];
			for (int i=0;i<stars;i++)
			{
				x[i] = rnd.Next(-width/2,width/2);
				y[i] = rnd.Next(-height/2,height/2);
				z[i] = rnd.Next(1,depth+1);
			}
		}

		/// <summary>
		/// Paints the whole area black, then each star where the ticks since the start put it. A
		/// star comes speed closer per second and starts again at depth once it has passed the viewer.
		/// </summary>
		public void DrawStarField(Graphics g, long ticks)
		{
			g.FillRectangle(Brushes.Black,0,0,width,height);
			double travelled = speed*(double)(ticks-startTicks)/TimeSpan.TicksPerSecond;
			for (int i=0;i<x.Length;i++)
			{
				double distance = depth-(depth-z[i]+travelled)%depth;
				// perspective projection around the centre
				g.FillRectangle(Brushes.White,width/2+(int)(x[i]*100/distance),height/2+(int)(y[i]*100/distance),2,2);
			}
		}
	}
}
