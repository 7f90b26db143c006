/*
 * Shrinks a medal from three times its scale back to it: Init enlarges it, and each of the next 10
 * Exec calls lowers the factor linearly, from 2.8 to exactly 1. It then stops.
 */
using UnityEngine;

/**
 * メダル出現演出(大きく出て元の大きさまで縮む)
 */
public class ResultMenuMedalAnim {
    private const int ANIM_FRAME = 10;          // 縮むまでのフレーム数
    private const float START_SCALE = 3.0f;     // 出現時の拡大率

    private Transform mTra = null;
    private Vector3 mScale;
    private int mCnt = 0;

    public void Init(Transform p_tra) {
        mTra = p_tra;
        mScale = p_tra.localScale;
        mCnt = ANIM_FRAME;
        mTra.localScale = mScale * START_SCALE;
    }

    public void Exec() {
        if (mTra == null || mCnt <= 0) {
            return;
        }
        mCnt--;
        mTra.localScale = mScale * (1.0f + (START_SCALE - 1.0f) * mCnt / ANIM_FRAME);
    }
}
