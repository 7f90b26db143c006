/// <summary>
/// Holds the stage being played in one static and splits a stage number into chapter and stage,
/// nine per chapter: 10 gives chapter 1, stage 1.
/// </summary>
public class CGameManage {
    public const int STAGE_NUM = 9;     // 1章あたりのステージ数

    private static int mStageNo = 0;    // プレイ中のステージ番号

    public static int GetStageNo() {
        return mStageNo;
    }

    /**
     * ステージを選んだ時に設定する
     */
    public static void SetStageNo(int stage_no) {
        mStageNo = stage_no;
    }

    /**
     * ステージ番号を章と章内のステージに分ける
     */
    public static void ConvertChapterStage(out int chapter, out int stage, int stage_no) {
        chapter = stage_no / STAGE_NUM;
        stage = stage_no % STAGE_NUM;
    }
}
