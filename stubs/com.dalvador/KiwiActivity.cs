// Stand-in for the game's Android activity (Java, on the phone), which ShopManage reaches through
// Unity's Java bridge. Not rebuilt: it keeps the GameObject name it would send messages to, shows
// its jump dialog as one line, and the person's tap on yes or no is one call, Answer.
using System;

namespace com.dalvador {
	public class KiwiActivity {
		public static KiwiActivity s_Inst = new KiwiActivity();
		private string mMessageTarget = null;
		private bool mDialogOpen = false;
		private int mDialogResult = 0;

		public void InitSendMessage(string name) { mMessageTarget = name; }
		public bool DispDialog_Jump() {
			mDialogOpen = true;
			Console.WriteLine("Dialog Jump for " + mMessageTarget + ": yes / no");
			return true;
		}
		public bool CheckDialogOpen() { return mDialogOpen; }
		public int GetDialogResult() { return mDialogResult; }

		// The person taps yes or no.
		public void Answer(bool yes) {
			mDialogResult = yes ? 1 : 0;
			mDialogOpen = false;
		}
	}
}
