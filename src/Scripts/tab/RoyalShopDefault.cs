namespace tab
{
	/// <summary>
	/// 御用達のタブ（限定品がないとき: 道具, 志士, 装備）
	/// </summary>
	public enum RoyalShopDefault
	{
		Item,		// 道具
		Character,	// 志士
		Equipment,	// 装備
	}
}
