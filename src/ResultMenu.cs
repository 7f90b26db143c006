/*
 * Plays the end-of-stage result screen as a sequence driven once per frame, then waits for the
 * player's choice. Open stores the results, builds the menu through GameMenu and starts the
 * sequence. Each Exec call then counts up the game score, the time bonus and the total in turn,
 * updates the high score, reveals the medals one by one and finally shows the choice buttons.
 * IsAnmEnd turns true once the buttons are up, and IsSelect and GetResult report the pick. Holding
 * the primary mouse button speeds through each step, and Dispose removes both menus.
 */
using UnityEngine;

public class ResultMenu : System.IDisposable {
    // 定数
    private const float COUNT_UP_SPD   = 1.0f / PjGlobal.FRAME_RATE;  // カウントアップの速度
    private const float INIT_WAIT_SEC  = 1.0f;          // 演出開始からの待機時間(秒)
    private const float WAIT_SEC       = 0.5f;          // 演出中間の待機時間(秒)
    private const float MEDAL_WAIT_SEC = 0.25f;         // メダルが出るまでの待機時間(秒)

    // モード
    enum eMode {
        Wait = 0,
        Init,           // 演出開始待ち
        GameScore,      // ゲームスコア
        TimeScore,      // 短縮タイムスコア
        TotalScore,     // トータルスコア
        HighScore,      // ハイスコア
        Medal,
        Select,
    }

    // 演出中のスコア扱い
    enum eNew
    {
        Score = 0,      // スコアが更新された
        Time,           // タイムが更新された
    }

    // 結果
    public enum eResult
    {
        None = 0,
        Restart,        // リスタート
        StageSelect,    // ステージ選択
        NextStage,      // 次のステージへ
        Challenge,      // チャレンジモードへ
    }

    public bool mSelectFlag = false; //ユーザーが選択肢したかどうかのフラグ
    public bool IsSelect() {
        return mSelectFlag;
    }

    private eResult mResult = eResult.None;
    public eResult GetResult() {
        return mResult;
    }

    private int mChapterIdx = 0;
    private int mStageIdx = 0;
    private int mScore = 0;
    private int mItemNum = 0;
    private int mTimeCnt = 0;
    private int mTotalScore = 0;
    private int mOldHighScore = 0;
    /// <summary>
    /// A count of medals to reveal, not a medal kind: the Medal phase shows the first mMedalIdx
    /// entries of mSprMedalBuf in order.
    /// </summary>
    private int mMedalIdx = 0;
    /// <summary>
    /// When set, the HighScore phase writes the total over the old high score and shows the score
    /// New badge.
    /// </summary>
    private bool mScoreNewFlag = false;
    /// <summary>
    /// When set, the time New badge appears as soon as the game score count-up ends.
    /// </summary>
    private bool mTimeNewFlag = false;
    private bool mBtnListFlag = true;
    private bool mBtnRetryFlag = true;
    private bool mBtnNextStageFlag = true;
    private bool mBtnChallengeFlag = false;
    /// <summary>
    /// Cycles 0 to 3 during a count-up, so the tick sound plays on the 1st, 5th, 9th call and so
    /// on.
    /// </summary>
    private int mSoundCnt = 0;

    private eMode mMode;
    /// <summary>
    /// Only HighScore uses this: 0 for its setup call, 1 while its pause runs.
    /// </summary>
    private int mSubMode;

    private int mWaitCnt;
    private int mMedalCnt;
    /// <summary>
    /// Progress of the running count-up, from 0 to 1; execCountUp resets it to 0 when a count-up
    /// ends so the next starts from zero.
    /// </summary>
    private float mCountUpRate;

    private UISprite[] mSprChapBuf = null;
	private UISprite[] mSprStageBuf = null;
	private UISprite[] mSprItemBuf = null;
    private UISprite[] mSprGameScoreBuf = null;
    private UISprite[] mSprTimeBuf = null;
    private UISprite[] mSprTimeScoreBuf = null;
    private UISprite[] mSprTotalScoreBuf = null;
    private UISprite[] mSprHighScoreBuf = null;
    private UISprite[] mSprMedalBuf = null;
    private UISprite[] mSprNewBuf = null;

    private ResultMenuMedalAnim[] mAnimMedalBuf = null;
    private ResultMenuNewAnim[] mAnimNewBuf = null;

	public ResultMenu()
	{
        mMode = eMode.Wait;
        mSubMode = 0;

        mWaitCnt = 0;
        mMedalCnt = 0;
        mCountUpRate = 0.0f;
        mSoundCnt = 0;
    }

	~ResultMenu() {
	}

	public virtual void Dispose() {
        DeleteMenu();
	}

    /** 
	 * メニューを開く
	 */
    public void Open(int score, int item_num, int time_cnt, int total_score, int high_score, int medal_idx, 
        bool score_new_flag, bool time_new_flag, bool btn_list_flag, bool btn_retry_flag, bool btn_next_stage_flag, bool btn_challenge_flg)
    {
        // The indices come back zero-based and are raised by one for display, so chapter 0, stage
        // 0 shows as 1-1.
        CGameManage.ConvertChapterStage(out mChapterIdx, out mStageIdx, CGameManage.GetStageNo());
        mChapterIdx++;
        mStageIdx++;

        mScore = score;
        mItemNum = item_num;
        mTimeCnt = time_cnt;
        mTotalScore = total_score;
        mOldHighScore = high_score;
        mMedalIdx = medal_idx;
        mScoreNewFlag = score_new_flag;
        mTimeNewFlag = time_new_flag;
        mBtnListFlag = btn_list_flag;
        mBtnRetryFlag = btn_retry_flag;
        mBtnNextStageFlag = btn_next_stage_flag;
        mBtnChallengeFlag = btn_challenge_flg;

        mMode = eMode.Init;
        mSubMode = 0;

        // Init pauses for INIT_WAIT_SEC, converted to a frame count, before the first count-up.
        mWaitCnt = PjGlobal.PROJECT_SEC_COUNT(INIT_WAIT_SEC);
        mMedalCnt = 0;
        mCountUpRate = 0.0f;

        // Runs last because it reads the fields set above to fill the first digits.
        CreateMenu();
    }

    /** 
     * 終了したかどうか
	 */
    public bool IsAnmEnd() {
        return mMode == eMode.Select;
    }

	/** 
	 * 処理を行う 
	 */
	public void Exec() {

		// Uses the held state rather than a click, so keeping the button down skips each pause and
		// count-up in turn.
		bool push_input_flag = Input.GetMouseButton(0);

        // モード
        switch (mMode) {
            case eMode.Wait: // 演出待ち
                break;
            case eMode.Init: // 演出開始
                {
                    mWaitCnt--;
                    if (mWaitCnt <= 0 || push_input_flag) {
                        mWaitCnt = 0;
                        mMode = eMode.GameScore;
                    }
                }
                break;
            case eMode.GameScore: // ゲームスコア
                // A count-up phase ends only after execCountUp has shown the final value and then
                // waited WAIT_SEC.
                if (execCountUp(mSprGameScoreBuf, mScore, push_input_flag)) {
                    mMode = eMode.TimeScore;
                    if (mTimeNewFlag)
                    {
                        SetActive_New(eNew.Time);
                    } 
                }
                break;
            case eMode.TimeScore: // 短縮タイムスコア
                // Counts up the gap between total and game score: a total of 1500 and a score of
                // 1000 show 500, and a gap of 0 or less is shown at once.
                if (execCountUp(mSprTimeScoreBuf, mTotalScore-mScore, push_input_flag)) {
                    mMode = eMode.TotalScore;
                }
                break;
            case eMode.TotalScore: // トータルスコア
                if (execCountUp(mSprTotalScoreBuf, mTotalScore, push_input_flag)) {
                    mMode = eMode.HighScore;
                    mSubMode = 0;
                }
                break;
            case eMode.HighScore: // ハイスコア
                if (mSubMode == 0) {
                    mSubMode = 1;
                    if (mScoreNewFlag) {
                        mWaitCnt = PjGlobal.PROJECT_SEC_COUNT(WAIT_SEC);
                        GameMenu.SetNumber(mSprHighScoreBuf, mTotalScore, false, false);
                        SetActive_New(eNew.Score);
                    }
                    else {
                        // With no new record, the next call decrements this to -1 and moves
                        // straight on to the medals.
                        mWaitCnt = 0;
                    }
                }
                else {
                    mWaitCnt--;
                    if (mWaitCnt <= 0 || push_input_flag) {
                        mMode = eMode.Medal;
                        // Left at 0, so the first decrement in Medal reaches -1 and the first
                        // medal appears on the very next call.
                        mWaitCnt = 0;
                        mMedalCnt = 0;
                        mSubMode = 0;
                    }
                }
                break;
            case eMode.Medal:
                mWaitCnt--;
                if (mWaitCnt <= 0 || push_input_flag) {
                    // With mMedalIdx 2, the first medal appears at once, the second after
                    // MEDAL_WAIT_SEC, and the buttons after one more such wait.
                    if (mMedalCnt < mMedalIdx) {
                        SetActive(mSprMedalBuf[mMedalCnt], true);
                        mAnimMedalBuf[mMedalCnt].Init(mSprMedalBuf[mMedalCnt].transform);
                        mMedalCnt++;
                        mWaitCnt = PjGlobal.PROJECT_SEC_COUNT(MEDAL_WAIT_SEC);
                        CSoundManage.Play(28);
                    } else {
                        mMode = eMode.Select;
                        // Built only on this transition, since Select never returns here.
                        GameMenu.CreateResultSelectMenu(mBtnListFlag, mBtnRetryFlag, mBtnNextStageFlag, mBtnChallengeFlag);
                    }
                }
                break;
            case eMode.Select:
                {
                    // Buttons are checked in this order, and the first one found pressed decides
                    // the result.
                    if (GameMenu.CheckButton(GameMenu.eBtn.Result_Next))
                    {
                        mSelectFlag = true;
                        mResult = eResult.NextStage;

                    } else if (GameMenu.CheckButton(GameMenu.eBtn.Result_Retry))
                    {
                        mSelectFlag = true;
                        mResult = eResult.Restart;

                    } else if (GameMenu.CheckButton(GameMenu.eBtn.Result_Select))
                    {
                        mSelectFlag = true;
                        mResult = eResult.StageSelect;

                    } else if (GameMenu.CheckButton(GameMenu.eBtn.Result_Challenge))
                    {
                        mSelectFlag = true;
                        mResult = eResult.Challenge;
                    }
                }
                break;
        }

        // The medal and New animations tick on every call once Open has run, including during
        // Select.
        if (mMode != eMode.Wait) {
            if (mAnimMedalBuf != null) {
                for(int i=0;i<mAnimMedalBuf.Length;i++) {
                    mAnimMedalBuf[i].Exec();
                }
            }

            if (mAnimNewBuf != null)
            {
                for (int i = 0; i < mAnimNewBuf.Length; i++)
                {
                    mAnimNewBuf[i].Exec();
                }
            }
        }
    }

    /**
     * テキストを動かして数値を設定する
     */
    bool execCountUp(UISprite[] p_spr_buf, int val, bool skip_flag) {

        // Advances one count-up per call and returns true only when it is done. First the shown
        // value climbs in proportion to mCountUpRate (val 1000 at rate 0.25 shows 250); once the
        // final value is shown, WAIT_SEC is counted down. Even when skipped, a count-up takes two
        // calls: one to jump to the final value, one to end the pause.
        if (mCountUpRate < 1.0f) {
            mCountUpRate += COUNT_UP_SPD;

            // A skip or a value of 0 or less jumps straight to the final value and starts the
            // closing pause.
            if (mCountUpRate >= 1.0f || skip_flag || val <= 0) {
                mCountUpRate = 1.0f;
                mWaitCnt = PjGlobal.PROJECT_SEC_COUNT(WAIT_SEC);
            } else {
                val = (int)(mCountUpRate * val);
            }
            GameMenu.SetNumber(p_spr_buf, val, false, false);

            if (mSoundCnt == 0) {
                CSoundManage.Play(28);
            }
            mSoundCnt++;
            if (mSoundCnt > 3) {
                mSoundCnt = 0;
            }
        } else {
            mWaitCnt--;
            if (mWaitCnt <= 0 || skip_flag) {
                mCountUpRate = 0.0f;
                mWaitCnt = 0;
                mSoundCnt = 0;
                return true;
            }
        }
        return false;
    }

    UISprite[] getSprite(Transform p_tra, string p_name_body, int num) {
        UISprite []tmp = new UISprite[num];

        for (int i = 0; i < num; i++) {
            // Children are named prefix plus index, for example ScoreG_0 to ScoreG_4. Each must
            // exist, since Transform.Find returns null for a missing child and GetComponent on
            // that throws.
            tmp[i] = p_tra.Find(p_name_body + i).GetComponent<UISprite>();
        }

        return tmp;
    }

    UISprite[] getSprite(Transform p_tra, string []p_name_buf) {
        UISprite[] tmp = new UISprite[p_name_buf.Length];

        for (int i = 0; i < p_name_buf.Length; i++) {
            tmp[i] = p_tra.Find(p_name_buf[i]).GetComponent<UISprite>();
        }

        return tmp;
    }

    /**
     * アクティブの切り替え
     */
	void SetActive(UISprite p_spr, bool flg) { p_spr.gameObject.SetActive(flg); }
    void SetActiveAll(UISprite[] p_spr_buf, bool flg) {
        for (int i=0;i<p_spr_buf.Length;i++) {
            p_spr_buf[i].gameObject.SetActive(flg);
        }
    }

    void SetActive_New(eNew new_idx)
    {
        int idx = (int)new_idx;
        SetActive(mSprNewBuf[idx], true);
        // The badge is shown and its animation restarted on that same sprite.
        mAnimNewBuf[idx].Init(mSprNewBuf[idx]);
    }


    /**
     * メニュー生成
	 */
	void CreateMenu() {
        // Each array's length matches the number of sprites under this menu, for example five
        // digits per score and three for the time.
        GameObject go = GameMenu.CreateResultMenu();
        Transform tra = go.transform;

        mSprChapBuf         = getSprite(tra, "Chap_", 2);
		mSprStageBuf		= getSprite(tra, new string[]{"Chap_Stage"} );
		mSprItemBuf         = getSprite(tra, "Item_", 2);
        mSprGameScoreBuf    = getSprite(tra, "ScoreG_", 5);
        mSprTimeBuf         = getSprite(tra, "Time_", 3);
        mSprTimeScoreBuf 	= getSprite(tra, "ScoreT_", 5);
        mSprTotalScoreBuf   = getSprite(tra, "ScoreA_", 5);
        mSprHighScoreBuf    = getSprite(tra, "ScoreH_", 5);
        mSprNewBuf          = getSprite(tra, new string[]{"New_Score", "New_Time"});
        mSprMedalBuf        = getSprite(tra, new string[]{"Medal_Bronze", "Medal_Silver", "Medal_Gold"});


        // One animation per medal and per New badge, index-matched to the sprite arrays so Exec
        // can tick them all.
        mAnimMedalBuf = new ResultMenuMedalAnim[mSprMedalBuf.Length];
        for (int i=0;i<mAnimMedalBuf.Length;i++) {
            mAnimMedalBuf[i] = new ResultMenuMedalAnim();
        }

        mAnimNewBuf = new ResultMenuNewAnim[mSprNewBuf.Length];
        for (int i=0;i<mAnimNewBuf.Length;i++) {
            mAnimNewBuf[i] = new ResultMenuNewAnim();
        }

        GameMenu.SetNumber(mSprChapBuf, mChapterIdx, false, false);
		GameMenu.SetNumber(mSprStageBuf, mStageIdx, false, false);
		GameMenu.SetNumber(mSprItemBuf, mItemNum, false, false);
        // The score digits start at 0 for the count-ups, while the high score shows the old record
        // until a new one replaces it.
        GameMenu.SetNumber(mSprGameScoreBuf, 0, false, false);
        GameMenu.SetNumber(mSprTimeBuf, mTimeCnt, false, false);
        GameMenu.SetNumber(mSprTimeScoreBuf, 0, false, false);
        GameMenu.SetNumber(mSprTotalScoreBuf, 0, false, false);
        GameMenu.SetNumber(mSprHighScoreBuf, mOldHighScore, false, false);

        // Badges and medals stay hidden until the sequence reveals them.
        SetActiveAll(mSprNewBuf, false);
        SetActiveAll(mSprMedalBuf, false);
	}

    /**
     * メニュー削除
     */
	void DeleteMenu() {

        mSprChapBuf = null;
		mSprItemBuf = null;
        mSprGameScoreBuf = null;
        mSprTimeBuf = null;
        mSprTimeScoreBuf = null;
        mSprTotalScoreBuf = null;
        mSprHighScoreBuf = null;
        mSprNewBuf = null;
        mSprMedalBuf = null;
        mAnimMedalBuf = null;
        mAnimNewBuf = null;
        GameMenu.DeleteResultMenu();
        // Exec may have created this menu on reaching Select, so it is deleted here as well.
        GameMenu.DeleteResultSelectMenu();
	}
}
