namespace tab
{
	/// <summary>
	/// 御用達のタブ（限定品があるとき: 限定, 道具, 志士, 装備）
	/// </summary>
	public enum RoyalShop
	{
		Special,	// 限定
		Item,		// 道具
		Character,	// 志士
		Equipment,	// 装備
	}
}
