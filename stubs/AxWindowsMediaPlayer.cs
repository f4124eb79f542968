// Stand-in for the interop of Windows Media Player's ActiveX control, which can't be had here.
// It plays nothing: setting URL only says on standard output what would be played.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxWMPLib
{
	///	<summary>Plain stand-in for the media player control that the form holds.</summary>
	public class AxWindowsMediaPlayer : Control, ISupportInitialize
	{
		private string url = "";

		public AxHost.State OcxState;

		public string URL
		{
			get { return url; }
			set
			{
				url = value;
				Console.WriteLine("AxWindowsMediaPlayer: playing " + url);
			}
		}

		public void BeginInit() {}
		public void EndInit() {}
	}
}
