/*
 * Plays the post-dungeon sequence as three panels in a fixed order: a return animation, a result
 * animation, then the result panel. Each panel is created as a child, given the same result data
 * and a callback. Each callback destroys all children before it creates the next panel. After the
 * last panel, GameManager's battle-failed flag is set and the my page scene reconnects.
 */
using UnityEngine;

public class MyPageResultManager : MonoBehaviour {
    [Header("Inspectors")]
    [SerializeField] private MyPageScene myPageScene;

    [Header("Prefabs")]
    [SerializeField] private MyPage.MyPageReturnAnimationPanel returnAnimationPanel;
    [SerializeField] private MyPage.MyPageResultAnimationPanel resultAnimationPanel;
    [SerializeField] private MyPage.MyPageResultPanel resultPanel;

    // 結果保存用
    private response.dungeon_result dungeonResult;
    /// <summary>
    /// Open stores both values because the chained callbacks take no arguments and must pass the
    /// same data to the next panel.
    /// </summary>
    private int mst_dungeon_id;

    private void Start() {

    }

    // パネル呼出
    public void Open(response.dungeon_result dungeonResult, int mst_dungeon_id) {
        this.dungeonResult = dungeonResult;
        this.mst_dungeon_id = mst_dungeon_id;
        var obj = transform.InstantiateChild<MyPage.MyPageReturnAnimationPanel>(returnAnimationPanel.gameObject);
        obj.Open(dungeonResult, mst_dungeon_id, OnEndReturnAnimationPanel);
    }

    // 帰還アニメが終了した際に呼ばれるコールバック
    private void OnEndReturnAnimationPanel() {
        transform.DestroyChildren();
        var obj = transform.InstantiateChild<MyPage.MyPageResultAnimationPanel>(resultAnimationPanel.gameObject);
        obj.Open(dungeonResult, mst_dungeon_id, OnEndResultAnimationPanel);
    }

    // 物語結果アニメが終了した際に呼ばれるコールバック
    private void OnEndResultAnimationPanel() {
        transform.DestroyChildren();
        var obj = transform.InstantiateChild<MyPage.MyPageResultPanel>(resultPanel.gameObject);
        obj.Open(dungeonResult, mst_dungeon_id, OnEndResultPanel);
    }

    // リザルト表示が終了した際に呼ばれるコールバック
    private void OnEndResultPanel() {
        // 物語終了後のコネクト処理（ゲームオーバー）かどうか判定する
        util.MonoSingleton<GameManager>.instance.isBattleFailed = true;
        transform.DestroyChildren();
        // マイページシーンの戦闘結果を再度受けとってみる
        myPageScene.ReConnect();
    }
}
