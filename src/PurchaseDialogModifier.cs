	/// <summary>
	/// A modifier that carries one action string for a purchase dialog, passed to the constructor.
	/// </summary>
	public class PurchaseDialogModifier : Modifier {
		public const string ConfigKey = "PurchaseDialog";
		public string Action = "";

		public PurchaseDialogModifier(string action) {
            Action = action;
        } 
	}
