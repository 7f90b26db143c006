/*
 * Plays sound effects through one shared instance. The first Awake keeps itself and its
 * AudioSource, and any later copy destroys its own GameObject. Static Play forwards an index into
 * gpSeClip to PlayOneShot and does nothing before an instance exists.
 */
using UnityEngine;

public class CSoundManage : MonoBehaviour {
    //////////////////////////////////////////////////
    // フィールド
    //////////////////////////////////////////////////
    public AudioClip[] gpSeClip;        // 効果音テーブル

    private AudioSource mAudioSource;

    private static CSoundManage gpInst = null;

    void Awake() {
        if (gpInst != null) {
            Destroy(gameObject);
        } else {
            gpInst = this;
            DontDestroyOnLoad(gpInst);
            mAudioSource = gameObject.GetComponent<AudioSource>();
        }
    }

    //////////////////////////////////////////////////
    // 静的メソッド
    //////////////////////////////////////////////////
    public static void Play(int se_no) {
        if (gpInst != null) {
            gpInst.play(se_no);
        }
    }

    //////////////////////////////////////////////////
    // 動的メソッド
    //////////////////////////////////////////////////
    private void play(int se_no) {
        // se_no indexes gpSeClip directly, so an index outside the array, which holds 29 clips in
        // the host, throws.
        mAudioSource.PlayOneShot(gpSeClip[se_no]);
    }
}
