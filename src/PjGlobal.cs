/// <summary>
/// Converts seconds to frames at 30 per second, truncating: 0.05 s gives 1.
/// </summary>
public class PjGlobal {
    public const int FRAME_RATE = 30;   // ゲームのフレームレート

    /**
     * 秒数をフレーム数に変換する
     */
    public static int PROJECT_SEC_COUNT(float sec) {
        return (int)(sec * FRAME_RATE);
    }
}
