/*
 * Runs one persistent menu object that shows the player's status texts, toggles the status and tab
 * bars, shows or hides badge objects, slides the menu button with iTween, and places beginner-hint
 * arrow prefabs under a MyPage or Quest container. Awake keeps only the singleton instance and
 * carries it across scene loads. Start then fills the texts and builds the two tween hashes that
 * ShowMenuButton and HideMenuButton rely on. ChangeSubScene forwards scene changes to GameManager
 * and, using the stored hint progress and the static BeginnerHint.subProgress counter, removes or
 * re-creates the arrows.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MenuManager : util.MonoSingleton<MenuManager>
{
    [Header("Inspector")]

    [SerializeField]
    private GameObject statusBar;

    // タブバー表示非表示切り替え
    [SerializeField]
    private GameObject tabBar;

    // プレーヤー名テキスト
    [SerializeField]
    private Text PlayerNameText;

    // クラン名テキスト
    [SerializeField]
    private Text ClanNameText;

    // 保有ゲーム内コイン
    [SerializeField]
    private Text GameCoinText;

    [SerializeField]
    private Text AdventurePointText;

    [SerializeField]
    private Text RGText;

    /// <summary>
    /// Fade overlay whose coroutines FadeIn and FadeOut wait on.
    /// </summary>
    [SerializeField]
    private menu.MenuCover cover;

	/// <summary>
	/// Badge made active by SetQuestClearCount for positive counts; IsQuestClear reads its active
	/// state back.
	/// </summary>
	[SerializeField]
	private GameObject questFukidashi;

	[SerializeField]
	private GameObject templeFukidashi;

	[SerializeField]
	private GameObject gachashopFukidashi;

    // メニューを押した時のボタン
    [SerializeField]
    private GameObject menuButton;

    // タブメニュー背景イメージ
    [SerializeField]
    private GameObject  bottomBackground;

    /// <summary>
    /// Parent for the arrow prefab that points at MyPage; the Quest container below plays the same
    /// role for Quest.
    /// </summary>
    [SerializeField]
    private RectTransform allowMyPageContainer;

    [SerializeField]
    private RectTransform allowQuestContainer;

    [SerializeField]
    private GameObject BackgroundCanvas;

    [Header("Perfabs")]

    [SerializeField]
    private GameObject allowAnime;

    /// <summary>
    /// Null until Start runs; ShowMenuButton and HideMenuButton pass these to iTween.MoveTo.
    /// </summary>
    private Hashtable showMenuHash;
    private Hashtable hideMenuHash;

    // -----------------------------------------------
    private void Awake()
    {
        // Only the duplicate component is destroyed, not its GameObject, so other components on a
        // second copy stay alive.
        if( this != MenuManager.instance )
        {
            Destroy( this );
            return;
        }

        DontDestroyOnLoad( this.gameObject );
    }

	private void Start()
	{
        // When the screen is judged not to be tablet-sized, the background canvas is turned off.
        if( !CheckTabletSize() )
		{
            BackgroundCanvas.SetActive( false );
		}

		UpdateUserData();
        RGText.color = def.GameSystem.GetCoinColor( def.CoinType.rg );

        // The show target is the button's local x at the moment Start runs, and the hide target is
        // 100 units to the right of it. Both moves take 0.28 seconds.
        showMenuHash = iTween.Hash(
                "x",    menuButton.transform.localPosition.x,
                "islocal", true,
                "time", 0.28f,
                "easeType", iTween.EaseType.easeOutQuad);

        hideMenuHash = iTween.Hash(
                "x", menuButton.transform.localPosition.x + 100f,
                "islocal", true,
                "time", 0.28f,
                "easeType", iTween.EaseType.easeInQuad);
	}


    /// <summary>
    /// On the iPhone player the result rests only on whether the device model contains "iPad".
    /// Every other platform, the editor included, is judged by resolution. For example, 1080x1920
    /// gives 1080%9=0 and 1920%16=0, so the result is false. 1536x2048 leaves 1536%9=6, so the
    /// result is true.
    /// </summary>
    private bool CheckTabletSize()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			if( SystemInfo.deviceModel.Contains( "iPad" ) )
				return true;
			else
				return false;
		}
		else
		{
			// android
			if( Screen.width % 9 == 0 &&
				Screen.height % 16 == 0 )
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}

    /// <summary>
    /// Each text is written only if it is assigned. The format pads to a fixed width and adds group
    /// separators, so a game_coin of 1234567 becomes " 1,234,567", padded to 10 characters. RG
    /// shows the sum of charge_rg and free_rg in 7 characters, and the adventure point uses 6.
    /// </summary>
    public void UpdateUserData()
    {
        var player = PlayerDatabase.GetPlayerData();

        // プレイヤー名更新
        if( PlayerNameText )
        { PlayerNameText.text = player.name; }

        // クラン名更新
        if( ClanNameText )
        { ClanNameText.text = player.clan_name; }

        // ゲーム内コイン更新
        if( GameCoinText )
        { GameCoinText.text = string.Format( "{0, 10:#,0}", player.game_coin ); }

        // 課金通貨更新
        if( RGText )
        { RGText.text = string.Format( "{0, 7:#,0}", ( player.charge_rg + player.free_rg ) ); }

        // 冒険の証更新
        if( AdventurePointText )
        { AdventurePointText.text = string.Format( "{0, 6:#,0}", player.adventure_point); }

    }

    /// <summary>
    /// Does the same as the parameterless overload but reads the given trn_Player instead of
    /// PlayerDatabase; the coin field here is Game_coin.
    /// </summary>
    public void UpdateUserData( trn.trn_Player trn_player )
    {
        // プレイヤー名更新
        if( PlayerNameText )
        { PlayerNameText.text = trn_player.name; }

        // クラン名更新
        if( ClanNameText )
        { ClanNameText.text = trn_player.clan_name; }

        // ゲーム内コイン更新
        if( GameCoinText )
        { GameCoinText.text = string.Format( "{0, 10:#,0}", trn_player.Game_coin ); }

        // 課金通貨更新
        if( RGText )
        { RGText.text = string.Format( "{0, 7:#,0}", ( trn_player.charge_rg + trn_player.free_rg)   ); }

        // 冒険の証更新
        if( AdventurePointText )
        { AdventurePointText.text = string.Format( "{0, 6:#,0}", trn_player.adventure_point); }
    }

    /// <summary>
    /// The click sound and the GameManager scene change run first, then each tutorial block reacts
    /// to the new scene. For its progress value, a block either reaches its target scene while
    /// subProgress is 0, which increments subProgress and clears the arrow, or goes to any other
    /// scene, which resets subProgress to 0 and puts one arrow back. Reaching the target with
    /// subProgress already nonzero runs neither branch.
    /// </summary>
    public void ChangeSubScene( string sceneName )
    {
        util.MonoSingleton<AudioManager>.instance.PlayYes();
        util.MonoSingleton<GameManager>.instance.ChangeSubScene( sceneName );
        // Example: with progress 1 and subProgress 0, entering "Quest" sets subProgress to 1 and
        // removes the Quest arrow. Later moving to "MyPage" resets subProgress to 0 and re-creates
        // the arrow.
        if (PlayerPrefsHelper.BeginnerHintProgress == 1 && BeginnerHint.subProgress == 0 && sceneName == "Quest")
        {
            BeginnerHint.subProgress++;
            allowQuestContainer.DestroyChildren();
        }
        else if (PlayerPrefsHelper.BeginnerHintProgress == 1 && sceneName != "Quest")
        {
            BeginnerHint.subProgress = 0;
            allowQuestContainer.DestroyChildren();
            allowQuestContainer.InstantiateChild(allowAnime);
        }

        // The enum-named progress steps point the player to MyPage. The numeric steps 1, 4, 5 and
        // 8 point to Quest.
        if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart && BeginnerHint.subProgress == 0 && sceneName == "MyPage")
        {
            BeginnerHint.subProgress++;
            allowMyPageContainer.DestroyChildren();
        }
        else if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestStart && sceneName != "MyPage")
        {
            BeginnerHint.subProgress = 0;
            allowMyPageContainer.DestroyChildren();
            allowMyPageContainer.InstantiateChild(allowAnime);
        }

        if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.DungeonEntry && BeginnerHint.subProgress == 0 && sceneName == "MyPage")
        {
            BeginnerHint.subProgress++;
            allowMyPageContainer.DestroyChildren();
        }
        else if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.DungeonEntry && sceneName != "MyPage")
        {
            BeginnerHint.subProgress = 0;
            allowMyPageContainer.DestroyChildren();
            allowMyPageContainer.InstantiateChild(allowAnime);
        }

        if (PlayerPrefsHelper.BeginnerHintProgress == 4 && BeginnerHint.subProgress == 0 && sceneName == "Quest")
        {
            BeginnerHint.subProgress++;
            allowQuestContainer.DestroyChildren();
        }
        else if (PlayerPrefsHelper.BeginnerHintProgress == 4 && sceneName != "Quest")
        {
            BeginnerHint.subProgress = 0;
            allowQuestContainer.DestroyChildren();
            allowQuestContainer.InstantiateChild(allowAnime);
        }

        if (PlayerPrefsHelper.BeginnerHintProgress == 5 && BeginnerHint.subProgress == 0 && sceneName == "Quest")
        {
            BeginnerHint.subProgress++;
            allowQuestContainer.DestroyChildren();
        }
        else if (PlayerPrefsHelper.BeginnerHintProgress == 5 && sceneName != "Quest")
        {
            BeginnerHint.subProgress = 0;
            allowQuestContainer.DestroyChildren();
            allowQuestContainer.InstantiateChild(allowAnime);
        }

        if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry && BeginnerHint.subProgress == 0 && sceneName == "MyPage")
        {
            BeginnerHint.subProgress++;
            allowMyPageContainer.DestroyChildren();
        }
        else if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.QuestRetry && sceneName != "MyPage")
        {
            BeginnerHint.subProgress = 0;
            allowMyPageContainer.DestroyChildren();
            allowMyPageContainer.InstantiateChild(allowAnime);
        }

        if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.SecondStageEntry && BeginnerHint.subProgress == 0 && sceneName == "MyPage")
        {
            BeginnerHint.subProgress++;
            allowMyPageContainer.DestroyChildren();
        }
        else if (PlayerPrefsHelper.BeginnerHintProgress == (int)BeginnerHint.Progress.SecondStageEntry && sceneName != "MyPage")
        {
            BeginnerHint.subProgress = 0;
            allowMyPageContainer.DestroyChildren();
            allowMyPageContainer.InstantiateChild(allowAnime);
        }

        if (PlayerPrefsHelper.BeginnerHintProgress == 8 && BeginnerHint.subProgress == 0 && sceneName == "Quest")
        {
            BeginnerHint.subProgress++;
            allowQuestContainer.DestroyChildren();
        }
        else if (PlayerPrefsHelper.BeginnerHintProgress == 8 && sceneName != "Quest")
        {
            BeginnerHint.subProgress = 0;
            allowQuestContainer.DestroyChildren();
            allowQuestContainer.InstantiateChild(allowAnime);
        }
    }

    /// <summary>
    /// Only the Quest arrow is restored here, and only while subProgress is 0 and progress is 1, 4,
    /// 5 or 8. The MyPage arrow is left as it is.
    /// </summary>
    public void ShowBar()
    {
        if( statusBar )
        {
            statusBar.SetActive( true );
        }

        if( tabBar )
        {
            tabBar.SetActive( true );
        }

        if( BeginnerHint.subProgress == 0 )
        {
            if( PlayerPrefsHelper.BeginnerHintProgress == 1 ||
                PlayerPrefsHelper.BeginnerHintProgress == 4 ||
                PlayerPrefsHelper.BeginnerHintProgress == 5 ||
                PlayerPrefsHelper.BeginnerHintProgress == 8)
            {
                allowQuestContainer.DestroyChildren();
                allowQuestContainer.InstantiateChild(allowAnime);
            }
        }
    }

    /// <summary>
    /// Arrow containers and badges are not touched, so they keep their state while the bars are
    /// hidden.
    /// </summary>
    public void HideBar()
    {
        if( statusBar )
        {
            statusBar.SetActive( false );
        }

        if( tabBar )
        {
            tabBar.SetActive( false );
        }
    }

    /// <summary>
    /// Returns the displayed text rather than the database value, or an empty string when the text
    /// field is unassigned.
    /// </summary>
    public string GetUserName()
    {
        if( PlayerNameText )
        { return PlayerNameText.text; }

        return string.Empty;
    }

    /// <summary>
    /// Runs the cover's coroutine under this object and ends when it does, so callers can yield on
    /// it to wait for the fade.
    /// </summary>
    public IEnumerator FadeIn()
    {
        yield return StartCoroutine( cover.FadeIn() );
    }

    public IEnumerator FadeOut()
    {
        yield return StartCoroutine( cover.FadeOut() );
    }

    /// <summary>
    /// The two out counts from CharacterDatabase are added together. The temple badge shows when
    /// the sum is positive; the method's return value is ignored.
    /// </summary>
    public void UpdateTempleCount()
    {
        int idouCnt = 0;
        int kaikyouCnt = 0;
        CharacterDatabase.IsNeedTemple( out idouCnt, out kaikyouCnt );

        SetTempleCount( idouCnt + kaikyouCnt );
    }

    public void SetTempleCount( int count )
    {
        templeFukidashi.SetActive( count > 0 );
    }

    /// <summary>
    /// With the default 0 the quest badge is hidden.
    /// </summary>
    public void SetQuestClearCount( int count=0 )
    {
        questFukidashi.SetActive( count > 0 );
    }

    /// <summary>
    /// For each ticket gacha row inside its period, this adds how many draws the owned tickets
    /// cover, rounded down. For example, possession 7 with use_ticket_count 3 adds 2. int.Parse
    /// throws if either field is not integer text, and the badge is then left unchanged.
    /// </summary>
    public int UpdateGachashopCount()
    {
        List<DataRow> ticketGachaData = GachaShopDatabase.GetTicketGachaData();
        int count = 0;
        for( int i=0; i<ticketGachaData.Count; i++ )
        {
            var row = ticketGachaData[ i ];
            var ticketGacha = new Gacha( row );

            if( !util.MonoSingleton<GameManager>.instance.IsInPeriod( ticketGacha.start_date, ticketGacha.end_date ) )
            {
                continue;
            }

            // ガチャのチケット必要量
            var needTicketValue = int.Parse( row[ "use_ticket_count" ].ToString() );
            // プレイヤーの所持チケット量
            var possession = int.Parse( row[ "possession" ].ToString() );

            // 何回ガチャを回せるかの情報
            count += Mathf.FloorToInt( 1.0f * possession / needTicketValue );
        }

        // The badge is updated and the total is also returned to the caller.
        SetGachashopCount( count );
        return count;
    }

    public void SetGachashopCount( int count=0 )
    {
        gachashopFukidashi.SetActive( count > 0 );
    }

    /// <summary>
    /// Reflects the quest badge's own active flag, not a stored count.
    /// </summary>
    public bool IsQuestClear
	{
		get
		{
			return questFukidashi.activeSelf;
		}
	}

    public void ShowMenuButton()
    {
        // Stopping any running tween first keeps a show and a hide from moving the button at the
        // same time.
        iTween.Stop( menuButton );
        iTween.MoveTo( menuButton, showMenuHash );
    }

    public void HideMenuButton()
    {

        // Any exception from stopping or starting the tween is swallowed, so the caller gets no
        // sign of failure.
        try
        {
            iTween.Stop( menuButton );
            iTween.MoveTo(menuButton, hideMenuHash);
        } catch( Exception )
        {
        }
    }

    /// <summary>
    /// Only "MyPage" and "Quest" are recognised; other names do nothing. Passing false just clears
    /// the container, and BeginnerHint.subProgress is left unchanged.
    /// </summary>
    public void SetAllow( string scene, bool isShow )
    {
        if (scene == "MyPage")
        {
            allowMyPageContainer.DestroyChildren();
            if( isShow )
                allowMyPageContainer.InstantiateChild(allowAnime);
        }
        else if (scene == "Quest")
        {
            allowQuestContainer.DestroyChildren();
            if (isShow)
                allowQuestContainer.InstantiateChild(allowAnime);
        }
    }

    public void ShowBottomBackground( bool isShow )
    {
        // Unlike the bars, this object is not null-checked, so it must be assigned in the
        // inspector.
        bottomBackground.SetActive( isShow );
    }

}
