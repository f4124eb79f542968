namespace HelloWorld
{
	///	<summary>The star field of the final part.</summary>
	public class StarFieldFinal : StarField
	{
		public StarFieldFinal(long startTicks, int height, int width, int stars, int depth, int speed) : base(startTicks, height, width, stars, depth, speed) {}
	}
}
