using System.Collections.Generic;

namespace def {
    /// <summary>
    /// ナビの定義データ
    /// </summary>
    public static class NavigatorData {
        /// <summary>
        /// 場所ごとに判定するナビ会話の条件
        /// </summary>
        /// <remarks>
        /// Navigator.RefreshFukidashi はここに無い条件のセリフを読み飛ばす。
        /// 部隊長が話す場所（スタート、マイページ、部隊編成）は部隊・志士の条件を、
        /// 施設の看板ナビ（クエスト、寺社、店、ガチャ屋）はその施設に関わる条件を判定する。
        /// </remarks>
        public static readonly Dictionary<NavigatorPlace, NavigatorContent[]> termsDict
            = new Dictionary<NavigatorPlace, NavigatorContent[]>() {
                { NavigatorPlace.Start, new NavigatorContent[] {
                    NavigatorContent.Normal,
                    NavigatorContent.ReturnSingle,
                    NavigatorContent.ReturnMulti,
                    NavigatorContent.AbnormalMember,
                    NavigatorContent.Present,
                    NavigatorContent.Comeback,
                    NavigatorContent.Continuation,
                    NavigatorContent.WordsMe,
                    NavigatorContent.WordsOther,
                    NavigatorContent.QuestClear,
                    NavigatorContent.NaviDeadFlg,
                    NavigatorContent.PartyWait,
                    NavigatorContent.PartyDungeon,
                    NavigatorContent.PartyReturn,
                    NavigatorContent.Period,
                    NavigatorContent.FirstLogin,
                    NavigatorContent.Birthday,
                } },
                { NavigatorPlace.MyPage, new NavigatorContent[] {
                    NavigatorContent.Normal,
                    NavigatorContent.ReturnSingle,
                    NavigatorContent.ReturnMulti,
                    NavigatorContent.AbnormalMember,
                    NavigatorContent.WordsMe,
                    NavigatorContent.WordsOther,
                    NavigatorContent.NaviDeadFlg,
                    NavigatorContent.PartyWait,
                    NavigatorContent.PartyDungeon,
                    NavigatorContent.PartyReturn,
                    NavigatorContent.Period,
                    NavigatorContent.Birthday,
                } },
                { NavigatorPlace.Party, new NavigatorContent[] {
                    NavigatorContent.Normal,
                    NavigatorContent.PartyMember,
                    NavigatorContent.NotPartyMemberCharacterStack,
                    NavigatorContent.NotCharacterStack,
                    NavigatorContent.WordsMe,
                    NavigatorContent.WordsOther,
                    NavigatorContent.NaviSkill,
                    NavigatorContent.NotNaviSkill,
                    NavigatorContent.NaviEquipment,
                    NavigatorContent.NotStack,
                    NavigatorContent.NaviNotEquipmentNotStack,
                    NavigatorContent.NaviNotEquipmentOtherEquipment,
                    NavigatorContent.NaviDeadFlg,
                    NavigatorContent.NaviLevelLess,
                    NavigatorContent.NaviLevelMore,
                    NavigatorContent.PartyWait,
                    NavigatorContent.PartyDungeon,
                    NavigatorContent.PartyReturn,
                    NavigatorContent.Period,
                } },
                { NavigatorPlace.Quest, new NavigatorContent[] {
                    NavigatorContent.Normal,
                    NavigatorContent.QuestClear,
                    NavigatorContent.Period,
                    NavigatorContent.Birthday,
                } },
                { NavigatorPlace.Temple, new NavigatorContent[] {
                    NavigatorContent.Normal,
                    NavigatorContent.AbnormalMember,
                    NavigatorContent.Period,
                    NavigatorContent.Birthday,
                } },
                { NavigatorPlace.Shop, new NavigatorContent[] {
                    NavigatorContent.Normal,
                    NavigatorContent.NotStack,
                    NavigatorContent.EquipmentTraining,
                    NavigatorContent.EquipmentTrainingMax,
                    NavigatorContent.Period,
                    NavigatorContent.Birthday,
                } },
                { NavigatorPlace.GachaShop, new NavigatorContent[] {
                    NavigatorContent.Normal,
                    NavigatorContent.Period,
                    NavigatorContent.Birthday,
                } },
            };
    }
}
