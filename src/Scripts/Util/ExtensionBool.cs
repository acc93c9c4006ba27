/// <summary>
/// Converts a bool to 1 or 0, or to the sign 1 or -1.
/// </summary>
public static class ExtensionBool
{
	public static int ToInt (this bool me) {
		if (me){
			return 1;
		}else{
			return 0;
		}
	}

	public static int ToPlusMinus (this bool me) {
		if (me){
			return 1;
		}else{
			return -1;
		}
	}
}
