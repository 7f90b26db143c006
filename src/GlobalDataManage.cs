/// <summary>
/// Unlock flags kept through SaveDataManage under fixed keys: the full game, the extra stage, and
/// one key per costume, such as Costume3 for number 3. Each reads false until its Open or Set call,
/// and SaveAll calls SaveDataManage.Save. IsAppTypeFull returns the compile-time build kind, false
/// here.
/// </summary>
public class GlobalDataManage {
    private const bool APP_TYPE_FULL = false;   // 製品版としてビルドするか(false:ライト版)

    // セーブデータのキー
    private const string KEY_FULL_GAME = "FullGame";
    private const string KEY_EXTRA_STAGE = "ExtraStage";
    private const string KEY_COSTUME = "Costume";

    /**
     * ビルドの種類(ショップの商品IDとキーを選ぶ)
     */
    public static bool IsAppTypeFull() {
        return APP_TYPE_FULL;
    }

    public static void OpenFullGame() {
        SaveDataManage.SetBool(KEY_FULL_GAME, true);
    }
    public static bool IsFullGame() {
        return SaveDataManage.GetBool(KEY_FULL_GAME, false);
    }

    public static void OpenExtraStage() {
        SaveDataManage.SetBool(KEY_EXTRA_STAGE, true);
    }
    public static bool CheckExtraStageOpen() {
        return SaveDataManage.GetBool(KEY_EXTRA_STAGE, false);
    }

    public static void SetCostumeEnable(int costume_no) {
        SaveDataManage.SetBool(KEY_COSTUME + costume_no, true);
    }
    public static bool CheckCostumeEnable(int costume_no) {
        return SaveDataManage.GetBool(KEY_COSTUME + costume_no, false);
    }

    /**
     * 全て保存する
     */
    public static void SaveAll() {
        SaveDataManage.Save();
    }
}
