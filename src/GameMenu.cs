/*
 * Builds the result screen: a parent with one UISprite child per name in RESULT_SPRITE_NAME, and a
 * select menu holding only the flagged buttons. A click reaches a button's ButtonEvent, which
 * stores its eBtn in one shared static; CheckButton consumes it once. SetNumber writes a number
 * into digit sprites, lowest first. The Delete methods destroy each parent, taking its children
 * with it.
 */
using UnityEngine;

public class GameMenu {
    // ボタン
    public enum eBtn {
        Result_Next = 0,    // 次のステージへ
        Result_Retry,       // リスタート
        Result_Select,      // ステージ選択
        Result_Challenge,   // チャレンジモードへ
    }

    // リザルト画面のスプライト名
    private static readonly string[] RESULT_SPRITE_NAME = new string[] {
        "Chap_0", "Chap_1", "Chap_Stage", "Item_0", "Item_1",
        "ScoreG_0", "ScoreG_1", "ScoreG_2", "ScoreG_3", "ScoreG_4",
        "Time_0", "Time_1", "Time_2",
        "ScoreT_0", "ScoreT_1", "ScoreT_2", "ScoreT_3", "ScoreT_4",
        "ScoreA_0", "ScoreA_1", "ScoreA_2", "ScoreA_3", "ScoreA_4",
        "ScoreH_0", "ScoreH_1", "ScoreH_2", "ScoreH_3", "ScoreH_4",
        "New_Score", "New_Time", "Medal_Bronze", "Medal_Silver", "Medal_Gold",
    };

    private static GameObject gpResultMenu = null;
    private static GameObject gpResultSelectMenu = null;
    /// <summary>
    /// Only one press is held, so a later click replaces an earlier one that was not yet read.
    /// </summary>
    private static eBtn? mPushBtn = null;   // 押されたボタン

    /**
     * ボタンのクリックを受け取る(NGUIがOnClickを送る)
     */
    class ButtonEvent : MonoBehaviour {
        public eBtn mBtn;
        void OnClick() {
            mPushBtn = mBtn;
        }
    }

    /**
     * ボタンが押されたかどうか(一度だけtrueを返す)
     */
    public static bool CheckButton(eBtn btn) {
        // With nothing pressed, the null never equals btn, so this returns false.
        if (mPushBtn != btn) {
            return false;
        }
        // Clearing the press makes one click answer true only once.
        mPushBtn = null;
        return true;
    }

    /**
     * リザルト画面生成
     */
    public static GameObject CreateResultMenu() {
        gpResultMenu = new GameObject("ResultMenu");
        foreach (string name in RESULT_SPRITE_NAME) {
            GameObject go = new GameObject(name);
            go.transform.parent = gpResultMenu.transform;
            go.AddComponent<UISprite>();
        }
        return gpResultMenu;
    }

    public static void DeleteResultMenu() {
        Object.Destroy(gpResultMenu);
        gpResultMenu = null;
    }

    /**
     * リザルトの選択メニュー生成(フラグが立っているボタンだけ作る)
     */
    public static void CreateResultSelectMenu(bool list_flag, bool retry_flag, bool next_stage_flag, bool challenge_flag) {
        gpResultSelectMenu = new GameObject("ResultSelectMenu");
        if (list_flag) createButton(eBtn.Result_Select);
        if (retry_flag) createButton(eBtn.Result_Retry);
        if (next_stage_flag) createButton(eBtn.Result_Next);
        if (challenge_flag) createButton(eBtn.Result_Challenge);
    }

    static void createButton(eBtn btn) {
        // The GameObject takes the enum's name, such as "Result_Next", which GameObject.Find can
        // look up.
        GameObject go = new GameObject(btn.ToString());
        go.transform.parent = gpResultSelectMenu.transform;
        go.AddComponent<ButtonEvent>().mBtn = btn;
    }

    public static void DeleteResultSelectMenu() {
        if (gpResultSelectMenu != null) {
            Object.Destroy(gpResultSelectMenu);
            gpResultSelectMenu = null;
        }
        // The press is cleared even when no menu exists, so a click from an earlier screen is
        // never read later.
        mPushBtn = null;
    }

    /**
     * 数値を桁ごとにスプライトへ設定する([0]が1の位、上位の0は表示しない)
     */
    public static void SetNumber(UISprite[] p_spr_buf, int num, bool zero_fill_flag, bool left_align_flag) {
        for (int i = 0; i < p_spr_buf.Length; i++) {
            // For 1200 in five sprites: 0, 0, 2, 1, then -1 once num reaches 0. The i == 0 case
            // keeps a single 0 for the number 0. Digits beyond the array are dropped: 123456 shows
            // 23456.
            StageSelectUtil.SetNumber(p_spr_buf[i], (i == 0 || num > 0) ? num % 10 : -1);
            num /= 10;
        }
    }
}
