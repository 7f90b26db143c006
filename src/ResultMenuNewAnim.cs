/*
 * Pulses a sprite's scale by up to 20% around its Init scale on a 30-step sine cycle. Each Exec
 * advances one step; step 15 returns to 1.0, and the count wraps at 30. Exec does nothing before
 * Init.
 */
using UnityEngine;

/**
 * New表示の演出(拡大縮小を繰り返す)
 */
public class ResultMenuNewAnim {
    private const int ANIM_FRAME = PjGlobal.FRAME_RATE;  // 1周期のフレーム数(1秒)
    private const float PULSE_SCALE = 0.2f;     // 拡大率の振れ幅

    private UISprite mSpr = null;
    private Vector3 mScale;
    private int mCnt = 0;

    public void Init(UISprite p_spr) {
        mSpr = p_spr;
        mScale = p_spr.transform.localScale;
        mCnt = 0;
    }

    public void Exec() {
        if (mSpr == null) {
            return;
        }
        mCnt = (mCnt + 1) % ANIM_FRAME;
        mSpr.transform.localScale = mScale * (1.0f + PULSE_SCALE * Mathf.Sin(2.0f * Mathf.PI * mCnt / ANIM_FRAME));
    }
}
