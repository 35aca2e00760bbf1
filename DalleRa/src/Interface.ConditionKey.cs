using System.Windows.Forms;
using MelneNex.Controls;

namespace DalleRa {
	public partial class Interface {

		/// <summary>
		/// The condition-key form of the time lock: asks for the key of a condition or an
		/// activation code. A code extends the expired condition (TL.ModifyTimeLock), otherwise the
		/// text is taken as a key and its condition removed (TL.RemoveTimeLock, which says when no
		/// condition has it). True only when the entry lifted a condition on the board and no
		/// condition is active any more: Cancel, a wrong entry or an offline board answer false.
		/// </summary>
		public bool OpenConditionKeyForm() {
			// Up to 19 characters: a key holds 8, a code "0000-0000-0000-0000".
			return new PasswordForm("Condition Key", null, 19, RightToLeft.No, Platform.Font).ShowDialog() == DialogResult.OK
				&& (TL.ModifyTimeLock(PasswordForm.Password) || TL.RemoveTimeLock(PasswordForm.Password) >= 0) && !TL.TimeLockActivated();
		}
	}
}
