/*
 * Runs the treatment screen: it lists characters that can be treated, lets the user pick up to
 * SELECT_MAX of them, and sends the batch to the server. CreateCharaList rebuilds one cell per
 * treatable character and hooks each cell's click to OnClickCharaListCell. The selection list
 * selectCharacters, price and the two dialog flags are shared by every handler. Both manual
 * selection and the auto-select coroutine lead to ExecTreatment's confirmation dialog. A yes there
 * checks coins and posts the request. TreatmentCallback writes the updated characters to the
 * database and hands the results to TreatmentDirectStage, whose dialog finally calls Refresh.
 * ExecSort reorders the cells and saves the sort choice each time it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using common;
using def;
using Dialog;
using UnityEngine;
using UnityEngine.UI;
using util;

/// <summary>
/// コロシアム - 治療基底クラス
/// </summary>
public class TreatmentScene : MonoBehaviour
{
    // 一度の治療で治療できる回数
    private const int SELECT_MAX = 10;

    [Header("Inspector")]

    // サブタイトル
    [SerializeField]
    private SubTitle subTitle;
    // キャラ一覧のスクロールビュー
    [SerializeField]
    private ScrollRect scrollRect;
    // リセットボタン
    [SerializeField]
    private Button resetButton;
    // 治療ボタン
    [SerializeField]
    private Button treatmentButton;
    // 自動治療ボタン
    [SerializeField]
    private Button autoTreatmentButton;
    // 治療する志士が居ないときのコメント
    [SerializeField]
    private GameObject notRequiredText;
    // 表示しているお金
    [SerializeField]
    private Text moneyText;
    // ソートボタン
    [SerializeField]
    private SortOpenButton sortOpenButton;

    [Header("Panel")]

    // 治療の演出を管理するクラス
    [SerializeField]
    private Treatment.TreatmentDirectStage directStage;

    [Header("Prefab")]

    // CharacterCellButtonのPrefab
    [SerializeField]
    private CharacterCellButton characterCellButtonPrefab;

    // CharacterCellButton一覧
    private List<CharacterCellButton> characterCellButtons = new List<CharacterCellButton>();
    // 選択している志士のID一覧
    private List<long> selectCharacters = new List<long>();
    // 今選択している志士を治療する時の金額
    private int price = 0;
    // ダイアログにYesした時のフラグ
    private bool isDialogYes = false;
    // 自動治療を行っているか
    private bool isAutoDialog = false;

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Awake()
    {
        // GameManager の初期化
        GameManager.instance.InitMenuScene();
    }

    /// <summary>
    /// 開始処理
    /// </summary>
    private void Start()
    {
        // サブタイトルに文言のセットを行う
        this.subTitle.SetInformation("◆治療　<size=24>治療する志士を選択してください</size>");

        // sortOpenButtonでのソート周りの初期化（ソートウィンドウを開いたときに指定する情報等を登録）
        this.sortOpenButton.Setup(PlayerPrefsHelper.SortCharaTreatment, PlayerPrefsHelper.SortCharaTreatmentOrder,this.OnCloseSortDialog);

        // 治療できる志士の表示
        this.Refresh();
    }

    /// <summary>
    /// このシーンが表示されるときに呼ばれる
    /// </summary>
    /// <param name="prevScene"></param>
    private void OnSceneResume(string prevScene)
    {
        // 前のシーンがステータスならば - (編集画面でロックの選択が切り替えられているため)
        if (prevScene == "Status") {
            // Returning from the status screen can change lock state, so the list is rebuilt while
            // the current selection is kept. CreateCharaList drops any selected character that is
            // now locked.
            this.RefreshLock();
        }
    }

    /// <summary>
    /// 一覧・選択表示等の表示物を一通り更新する
    /// </summary>
    public void Refresh()
    {
        // 自動治療中フラグをリセット
        this.isAutoDialog = false;
        // 選択解除ボタンを押せなくする
        this.resetButton.interactable = false;
        // 治療ボタンを非表示
        this.treatmentButton.gameObject.SetActive(false);
        // 自動治療ボタンを表示
        this.autoTreatmentButton.gameObject.SetActive(true);
        // 選択している志士を初期化
        this.selectCharacters.Clear();
        // リスナーの消去
        this.RemoveListeners();
        // 志士セルを入れているリストをクリアする
        this.characterCellButtons.Clear();
        // 志士一覧を表示するオブジェクトにPrefab(characterCellButtonPrefab)をインスタンスして一覧を作る
        this.CreateCharaList();

        // 料金表示がエラーに見えてしまうので無料にできる場合は無料表記に
        if (GameManager.instance.isBeginner) {
            // In beginner mode RefreshPrice never writes moneyText, so this text stays until the
            // next Refresh.
            this.moneyText.text = "治療無料！";
        } else {
            // This is a reset value. RefreshPrice writes the real total once a character is
            // selected.
            this.moneyText.text = "0";
        }

        // 帰り道から神殿に行くと最新の異常状態が表示されなかったので、その対応
        MenuManager.instance.UpdateTempleCount();
    }

    /// <summary>
    /// 志士選択表示のリフレッシュ
    /// RefreshLockをした時のみ呼ぶ
    /// </summary>
    private void RefreshLock()
    {
        // Listeners are removed before the list is cleared, because afterwards the old cells can
        // no longer be reached to unsubscribe them.
        this.RemoveListeners();
        this.characterCellButtons.Clear();
        this.CreateCharaList();
        // Unlike Refresh, this keeps selectCharacters. It only renumbers the cells and recomputes
        // the price against the rebuilt list.
        this.RefreshSelected();
        this.RefreshPrice();
    }

    /// <summary>
    /// 選択している志士の表示の更新
    /// </summary>
    private void RefreshSelected()
    {
        // 自動選択じゃない場合は治療ボタンをどちらかの操作で
        if (!this.isAutoDialog) {
            // While auto-selecting, these buttons are left alone, so they do not flicker as each
            // character is added.
            this.resetButton.interactable = this.selectCharacters.Count > 0;
            this.treatmentButton.gameObject.SetActive(this.selectCharacters.Count > 0);
            this.autoTreatmentButton.gameObject.SetActive(this.selectCharacters.Count == 0);
        }

        // 各志士セルに選択順の数字を設定する
        for (int i = 0; i < this.characterCellButtons.Count; i++) {
            // IndexOf returns -1 for cells that are not selected and the 0-based pick order
            // otherwise. For example, the second character clicked gets 1.
            this.characterCellButtons[i].SetSelectNum(this.selectCharacters.IndexOf(this.characterCellButtons[i].TrnCharacterStackID));
        }
    }

    /// <summary>
    /// 金額の更新
    /// </summary>
    private void RefreshPrice()
    {
        // price is cleared on every call. In beginner mode it stays 0, so the confirmation shows 0
        // coins and the coin check in QuestionYesCallback always passes.
        this.price = 0;
        // 初心者用の治療無料フラグが立ってたら何もしない
        if (!GameManager.instance.isBeginner) {
            // 選んでいる治療の合計金額を計算
            for (int i = 0; i < this.selectCharacters.Count; i++) {
                Character chara = CharacterDatabase.GetCharacterData(this.selectCharacters[i]);
                // The total is the sum of each selected character's own cost, recomputed from
                // scratch on every selection change.
                this.price += chara.getTreatmentCost();
            }
            // The text is only updated outside beginner mode, where it otherwise shows the
            // free-treatment label.
            this.moneyText.text = this.price.ToCommaFormat();
        }
    }

    /// <summary>
    /// 有効時処理
    /// シーンが追加された時呼ばれる
    /// </summary>
    private void OnEnable()
    {
        // このシーンが再度呼ばれたときに呼ばれるコールバック
        GameManager.instance.OnSceneResume += this.OnSceneResume;
    }

    /// <summary>
    /// 無効時処理
    /// シーンが削除されるときに呼ばれる
    /// </summary>
    private void OnDisable()
    {
        // このシーンが再度呼ばれたときに呼ばれるコールバック
        GameManager.instance.OnSceneResume -= this.OnSceneResume;
    }

    /// <summary>
    /// 破棄時
    /// リスナーを消す
    /// </summary>
    private void OnDestroy()
    {
        // Cells may outlive this component during teardown, so their click events are detached
        // here.
        this.RemoveListeners();
    }

/// <summary>
    /// キャラクター一覧を作る
    /// </summary>
    private void CreateCharaList()
    {
        // 一旦スクロールビューの子オブジェクトを全削除
        this.scrollRect.content.DestroyChildren();

        // 部隊に配置されているキャラ
        Dictionary<long, int> allPartyMembers = PartyDatabase.GetAllPartyMembers();
        // 出撃中のキャラ
        List<long> sortieIDs = CharacterDatabase.GetSortieIDs();

        // Character全取得
        List<Character> characterList = CharacterDatabase.GetCharacters();

        // This counts the characters shown, and it decides whether auto-treatment is enabled and
        // whether the "nothing to treat" text appears.
        int treatableCount = 0;

        // その中で治療を行えるキャラのみを選択、表示していく
        for (int i = 0; i < characterList.Count; i++) {
            Character chara = characterList[i];

            // 異常状態でなく dead_flg が 0 の場合は治療できない
            if (!chara.IsAbnormal && chara.dead_flg == 0) {
                // Together with the next check, a character is listed if it is abnormal, whatever
                // its dead_flg. It is also listed if it is not abnormal but has a dead_flg other
                // than 0 or 3, such as 1 or 2.
                continue;
            }

            // dead_flg が 3 かつ異常状態でない場合は治療できない
            if (chara.dead_flg == 3 && !chara.IsAbnormal) {
                // A character with dead_flg 3 is listed only while it is also abnormal.
                continue;
            }

            treatableCount++;

            // characterCellButtonPref(CharacterCellButton)を、一覧のスクロールビュー(scrollRect.content)にインスタンスする
            CharacterCellButton cellButton = scrollRect.content.InstantiateChild<CharacterCellButton>(characterCellButtonPrefab.gameObject, string.Empty);
            // インスタンスしたCharacterCellButtonを、リストに格納する
            characterCellButtons.Add(cellButton);

            // 志士が所属している部隊の番号を調べる
            int deck = -1;
            // deck stays -1 for characters that are not in any party. Otherwise it is the party
            // number from the party database.
            if (allPartyMembers.ContainsKey(chara.id)) {
                deck = allPartyMembers[chara.id];
            }

            // ロックがかかっている志士は選択しない
            if (selectCharacters.IndexOf(chara.id) >= 0 && chara.IsLock) {
                // A selection that survived a RefreshLock is dropped once the character is locked,
                // so locked characters never reach the treatment request.
                selectCharacters.Remove(chara.id);
            }

            // CharacterCellButtonに治療するキャラクターの情報、出撃中か、所属している部隊の情報、選択不可かのフラグを渡す
            cellButton.SetInformation(chara, sortieIDs.Contains(chara.id), deck, false);
            // Each new cell is subscribed here, and RemoveListeners undoes it with an equal
            // delegate before the next rebuild.
            cellButton.OnClickCharacterCell += new CharacterCellButton.OnClick_CharacterCell(OnClickCharaListCell);
        }

        // ソート処理で治療するキャラを並び替え
        SortParam sortParam = new SortParam(PlayerPrefsHelper.SortCharaTreatment, PlayerPrefsHelper.SortCharaTreatmentOrder);
        // ExecSort replaces characterCellButtons with a sorted list and reorders the cells in the
        // hierarchy. Later code that indexes this list therefore sees the sorted order.
        this.ExecSort(sortParam);

        // 選択された志士の数によって治療可能ボタンの表示切替
        this.treatmentButton.gameObject.SetActive(this.selectCharacters.Count > 0);
        // The auto button only appears with an empty selection, so the coroutine always starts
        // from an empty list.
        this.autoTreatmentButton.gameObject.SetActive(this.selectCharacters.Count == 0);
        // With no treatable characters, the auto button is shown but cannot be pressed.
        this.autoTreatmentButton.interactable = treatableCount > 0;

        // 治療キャラが０キャラの時にテキスト表記
        this.notRequiredText.SetActive(treatableCount == 0);

        // スクロール位置を先頭へ
        this.scrollRect.verticalNormalizedPosition = 1.0f;
    }

    /// <summary>
    /// 一覧で治療するキャラを選択した時に使用するコールバック
    /// </summary>
    /// <param name="trn_character_stack_id">trn_character_stack_id</param>
    private void OnClickCharaListCell(long trn_character_stack_id)
    {
        // Each click toggles a character: it is added if absent and removed if present.
        AudioManager.instance.PlaySelect();

        // 現在の選択中の志士一覧内に志士のIDが無いか検索
        int index = this.selectCharacters.IndexOf(trn_character_stack_id);
        if (index < 0) {
            // 無かった場合

            // 選択済みの治療対象が一括治療の上限以下だった場合はその志士を治療対象として選択 上限ならダイアログを発生
            if (this.selectCharacters.Count >= SELECT_MAX) {
                // At SELECT_MAX (10) selected, an 11th new pick shows this message and returns
                // without changing the selection. Deselecting still works.
                DialogManager.instance.modalDialog.Message("一度に" + SELECT_MAX + "人までしか"
                    + Environment.NewLine + "選択できません");
                return;
            }
            // Append order is the pick order that SetSelectNum displays.
            this.selectCharacters.Add(trn_character_stack_id);
        } else {
            // 治療対象の志士を解除
            this.selectCharacters.Remove(trn_character_stack_id);
        }

        // 治療キャラ選択、料金表記の更新
        this.RefreshSelected();
        // The price follows every toggle, so the confirmation dialog always uses the current
        // total.
        this.RefreshPrice();
    }

    /// <summary>
    /// リセットボタン
    /// </summary>
    public void OnClick_ResetButton()
    {
        // The selection is cleared, which through RefreshSelected hides the treat button and shows
        // the auto button again.
        AudioManager.instance.PlaySelect();

        // 選択した志士を初期化
        this.selectCharacters.Clear();

        // 治療キャラ選択、料金表記の更新
        this.RefreshSelected();
        this.RefreshPrice();
    }

    /// <summary>
    /// 自動治療ボタン
    /// </summary>
    public void OnClick_AutoTreatmentButton()
    {
        // isAutoDialog is set before the coroutine starts, so RefreshSelected leaves the buttons
        // alone during auto-selection. QuestionCloseCallback also uses it to know the selection
        // came from the auto path.
        AudioManager.instance.PlayYes();
        // 自動治療中フラグを立てる
        this.isAutoDialog = true;
        // The blocking wait dialog stops input while the coroutine selects characters. It is
        // closed just before ExecTreatment.
        DialogManager.instance.waitDialog.Blocking();
        StartCoroutine(this.AutoTreatmentCoroutine());
    }

    /// <summary>
    /// 自動治療のコルーチン
    /// 一括治療で治療する数に達するまで、自動治療対象を治療可能な志士達の最初から選択していく
    /// </summary>
    /// <returns></returns>
    private IEnumerator AutoTreatmentCoroutine()
    {
        // status is a small state machine. State 0 scrolls to the top, state 1 adds one cell per
        // pass, and state 2 waits and exits.
        int status = 0;
        int n = 0;
        // selectCount is the smaller of the listed count and SELECT_MAX. For example, 14 cells
        // give 10 and 3 cells give 3.
        int selectCount = (this.characterCellButtons.Count > SELECT_MAX) ? SELECT_MAX : this.characterCellButtons.Count;

        while (true) {
            if (status == 0) {
                status = 1;
                this.scrollRect.verticalNormalizedPosition = 1.0f;
            } else if (status == 1) {
                // Cells are taken from the front of the current sorted list, one per pass. With 3
                // cells, passes 2 to 4 add cells 0, 1 and 2, and pass 5 waits 0.1 s and leaves the
                // loop.
                AudioManager.instance.PlaySelect();

                // 自動治療で治療対象にする志士を選択
                this.selectCharacters.Add(this.characterCellButtons[n].TrnCharacterStackID);
                this.RefreshSelected();
                this.RefreshPrice();

                n++;
                if (n == selectCount) {
                    status = 2;
                }
            } else if (status == 2) {
                // After the last pick there is a short pause, so the final selection is visible
                // before the confirmation dialog.
                yield return def.Time.WAIT_FOR_SECOND_0_1;
                break;
            }
            // Each pass yields twice at the 30 fps wait, which sets the visible pace of the
            // auto-selection.
            yield return def.Time.WAIT_FOR_FPS_30;
            yield return def.Time.WAIT_FOR_FPS_30;
        }
        // The blocking dialog is closed before the confirmation question is shown.
        DialogManager.instance.waitDialog.Close();

        // 選択完了後、治療開始処理
        this.ExecTreatment();
    }

    /// <summary>
    /// 治療可能ボタン
    /// </summary>
    public void OnClick_TreatmentButton()
    {
        AudioManager.instance.PlayYes();
        // A manual treat resets the auto flag, so closing the confirmation without yes keeps the
        // hand-made selection.
        this.isAutoDialog = false;
        // 治療開始処理
        this.ExecTreatment();
    }

    /// <summary>
    /// 治療開始処理
    /// 確認ダイアログの表示
    /// </summary>
    private void ExecTreatment()
    {
        // The yes flag is cleared before each question, so QuestionCloseCallback only sees a yes
        // given to this dialog.
        this.isDialogYes = false;
        // The message lists rarity, level and name for each selected character in pick order, then
        // the coin cost and a prompt.
        string message = "以下の志士を治療します\n\n<size=26>";
        // 選択している治療対象の情報でダイアログを表示する
        for (int i = 0; i < selectCharacters.Count; i++) {
            Character chara = CharacterDatabase.GetCharacterData(selectCharacters[i]);
            message += ((Rarity)chara.rare).ToString() + "\u3000\u3000";
            message += "Lv." + chara.level + "\u3000\u3000";
            message += chara.name + "\n";
        }
        message += "</size>\n";
        // The colour comes from the game-coin setting, so the cost line matches how coins are
        // shown elsewhere.
        message += "<color=" + def.GameSystem.GetCoinHtmlString(CoinType.game_coin) + ">";
        message += "使用 銭貨 : " + this.price.ToCommaFormat() + " 枚</color>";
        message += "\n\nよろしいですか？";
        // Yes leads to QuestionYesCallback, and closing leads to QuestionCloseCallback with the
        // dialog's result.
        DialogManager.instance.modalDialog.Question(message, "治療確認", new UnityEngine.Events.UnityAction(QuestionYesCallback), QuestionCloseCallback);
    }

    /// <summary>
    /// ダイアログのClose時に呼ばれる
    /// </summary>
    /// <param name="n">選択した結果</param>
    public void QuestionCloseCallback( int n ){
        // isDialogYes is set by QuestionYesCallback, so a close after a yes keeps the selection.
        // An auto-made selection that is declined is thrown away instead.
        if ( isAutoDialog && !isDialogYes ){
            // 自動治療で治療対象を決定した際にダイアログがCloseされたときに初期化を行うようにする
            this.selectCharacters.Clear();
            // 治療キャラ選択、料金表記の更新
            this.RefreshSelected();
            this.RefreshPrice();
            // 自動治療を完了扱いにする
            this.isAutoDialog = false;
        }
    }

    /// <summary>
    /// 治療を実行する時のコールバック
    /// </summary>
    public void QuestionYesCallback()
    {
        // The flag is set before the coin check, so an auto selection is also kept when coins are
        // short.
        this.isDialogYes = true;
        AudioManager.instance.PlayYes();
        Player player = PlayerDatabase.GetPlayerData();
        // On a shortfall only an error is shown. The selection stays in place and nothing is sent.
        if (player.game_coin < this.price) {
            DialogManager.instance.modalDialog.ErrorMessage("銭貨が不足しています");
            return;
        }
        // This wait dialog is closed first thing in TreatmentCallback.
        DialogManager.instance.waitDialog.Connecting();
        // send_Treatmentに治療対象の志士を登録し、送信する
        send.send_Treatment param = new send.send_Treatment(this.selectCharacters);
        // The selected IDs are posted in pick order, and TreatmentCallback handles the reply.
        HttpManager.instance.Post<send.send_Treatment>(URL.TEMPLEABNORMAL_TREATMENT, param, this.TreatmentCallback);
    }

    /// <summary>
    /// 治療が完了した際のコールバック
    /// </summary>
    /// <param name="data"></param>
    public void TreatmentCallback(string data)
    {
        // The wait dialog is closed before any check, so it never stays open on an error path.
        DialogManager.instance.waitDialog.Close();
        response.response_Treatment response;
        // respons情報のチェック
        if (!util.ResponseHelper.CheckResponse(data, out response, DialogManager.instance.modalDialog)) {
            return;
        }
        // The rest runs only when the raw JSON contains the key "abnormal_result". Without it, no
        // result panel opens, so the Refresh that follows it does not happen either.
        if (data.IndexOf("\"abnormal_result\"") >= 0) {
            // レスポンスで貰った志士の状態を更新
            if( response.trn_character_stack.update != null){
                foreach( trn.trn_CharacterStack trn_character_stack in response.trn_character_stack.update){
                    // The first character that fails to save stops the loop with a write error.
                    // Characters already saved stay saved, and the result panel is not shown.
                    if ( !trn_character_stack.UpdateDatabase()){
                        DialogManager.instance.modalDialog.ErrorMessage(Dialog.ErrorType.WriteError);
                        return;
                    }
                }
            }
            // 治療状況を演出するためにダイアログを表示
            this.directStage.Open(response.abnormal_result);
        }
    }

    /// <summary>
    /// リスナーを削除
    /// </summary>
    private void RemoveListeners()
    {
        for (int i = 0; i < this.characterCellButtons.Count; i++) {
            CharacterCellButton cell = characterCellButtons[i];
            // Unity's bool conversion is false for destroyed objects, so cells already removed by
            // DestroyChildren are skipped.
            if (!cell) {
                continue;
            }
            cell.OnClickCharacterCell -= new CharacterCellButton.OnClick_CharacterCell(OnClickCharaListCell);
        }
    }

    /// <summary>
    /// 指定されたシーンに遷移
    /// </summary>
    /// <param name="sceneName">シーン名</param>
    public void ChangeSubScene(string sceneName)
    {
        // 指定シーン以外を消し、初期シーンに遷移
        GameManager.instance.ChangeSubScene(sceneName);
    }

    /// <summary>
    /// ソート
    /// </summary>
    /// <param name="sortParam"></param>
    private void OnCloseSortDialog(SortParam sortParam)
    {
        // The sort dialog's choice goes through the same path as the initial sort, so it is saved
        // too.
        this.ExecSort(sortParam);
    }

    /// <summary>
    /// 指定ソートで一覧を並び変える
    /// </summary>
    /// <param name="sortParam">ソートの情報</param>
    private void ExecSort(SortParam sortParam)
    {
        // ソート情報の保存（保存しているものからソートを開くと、前回保存しているソートがデフォルトで選択された状態から始まる）
        string sortName = sortParam.name;
        // The choice is saved on every sort, so the next CreateCharaList and the sort dialog both
        // start from it.
        int sortOrder = sortParam.order;
        PlayerPrefsHelper.SortCharaTreatment = sortName;
        PlayerPrefsHelper.SortCharaTreatmentOrder = sortOrder;

        // 治療キャラのCharacterをそのまま一時的に置いておく
        List<CharacterCellButton> tmpList = new List<CharacterCellButton>();
        // ソートした順番に置いていく
        List<long> characters = new List<long>(CharacterDatabase.GetCharacters(sortName, sortOrder));
        foreach (long id in characters) {
            // IDからCharacterCellButtonを検索
            CharacterCellButton cell = this.SearchCharacterCellButton(id);
            // IDs of characters that are not listed, such as ones that cannot be treated, have no
            // cell and are skipped.
            if (cell) {
                tmpList.Add(cell);
            }
        }

        // リストの中身を空にしてから、ソートしたCharacterCellButtonを入れる
        this.characterCellButtons.Clear();
        // The old list is replaced with the sorted one, so later indexing, including the
        // auto-selection order, follows the sort.
        this.characterCellButtons = tmpList;
        // 部隊以外で order が 1 の場合は逆順にする
        if (sortName != "部隊" && sortOrder == 1) {
            // For any sort other than "部隊", order 1 flips the database order, while "部隊" keeps it
            // as returned.
            this.characterCellButtons.Reverse();
        }

        // 各CharacterCellButtonにソート設定の順に並んだ数字を割り振って、ヒエラルキー上で並び替え
        for (int i = 0; i < this.characterCellButtons.Count; i++) {
            // CharacterCellButtonのソート情報を更新する
            this.characterCellButtons[i].SetSort(sortName);
            // Sibling order in the hierarchy is what the scroll view displays, so this makes the
            // visible order match the list.
            this.characterCellButtons[i].transform.SetSiblingIndex(i + 1);
        }
    }

    /// <summary>
    /// IDからCharacterCellButtonを検索
    /// </summary>
    /// <param name="id">Id</param>
    /// <returns></returns>
    private CharacterCellButton SearchCharacterCellButton(long id)
    {
        for (int i = 0; i < this.characterCellButtons.Count; i++) {
            // The search is linear and returns the first cell whose character id matches, or null.
            if (this.characterCellButtons[i].GetCharacter.id == id) {
                return this.characterCellButtons[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 戻るボタンが押されたときのコールバック
    /// </summary>
    public void OnClick_ReturnButton()
    {
        // This goes back to the temple sub-scene through the same path as ChangeSubScene.
        AudioManager.instance.PlayReturn();

        // 神殿に帰宅
        ChangeSubScene("Temple");
    }
}
