/*
 * Handles in-app purchases through the GoogleIAB plugin and a dialog shown by an Android activity,
 * from one object kept across scene loads. Callers use the static methods in steps: RequestBuy or
 * RequestDialog starts a job, ExecBuy or ExecDialog is polled until it returns true, then
 * GetBuyResult or GetDialogResult gives the outcome. Update advances a state machine one step per
 * frame, and the GoogleIAB purchase events end a buy by moving it to Buy_End. At start-up the
 * inventory query restores items already owned into GlobalDataManage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopManage : MonoBehaviour {
    /// <summary>
    /// Java-side activity object, used to show the dialog and to read its state and result.
    /// </summary>
    private AndroidJavaClass mActivityClass;
    private AndroidJavaObject mActivityInst;
    /// <summary>
    /// The eItem value of the purchase in progress, used as an index into the product ID lists; -1
    /// until a buy is requested.
    /// </summary>
    private int mBuyItemIdx;
    /// <summary>
    /// True from a buy request until Buy_End; ExecBuy reports completion by returning its negation,
    /// and mDialogExec works the same way for ExecDialog.
    /// </summary>
    private bool mBuyExec;
    private bool mBuyResult;
    private bool mDialogExec;
    private bool mDialogResult;

    public enum eBuyState {
        None = 0,
        Exec,
        Success,
        Failed,
    }

    /// <summary>
    /// Values double as indices into both product ID lists, so Costume0 is 1 and costume k sits at
    /// index k+1.
    /// </summary>
    public enum eItem {
        None = -1,
        ExtraStage, // 追加ステージ解放
        Costume0,       // 物理貫通(元々解放済み)
        Costume1,
        Costume2,
        Costume3,
        Costume4,
        Costume5,

        FullGame,       // 製品版ゲーム
        Max
    }

    enum eMode {
        Start = 0,
        Exec,
        Buy_Start,
        Buy_Payment,
        Buy_Issue,
        Buy_End,
        Dialog_Start,
        Dialog_Wait,
        Dialog_End,
        End
    }

    private eMode mMode;
    private bool mInitFlag;

    /// <summary>
    /// Product IDs ordered as eItem; the lite list below replaces this one when the app is not the
    /// full type.
    /// </summary>
    private string[] mItemIDBuf = new string[]{
        "prmkiwi_extrastage",
        "prmkiwi_costume0",
        "prmkiwi_costume1",
        "prmkiwi_costume2",
        "prmkiwi_costume3",
        "prmkiwi_costume4",
        "prmkiwi_costume5",
        "prmkiwi_fullgame",
    };
    private string[] mItemIDBufLite = new string[]{
        "kiwi_extrastage",
        "kiwi_costume0",
        "kiwi_costume1",
        "kiwi_costume2",
        "kiwi_costume3",
        "kiwi_costume4",
        "kiwi_costume5",
        "kiwi_fullgame",
    };

    private string mCommodityID = "IvyTheKiwi";
    private string mPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    private string mPublicKeyLite = "YOUR_GOOGLE_PLAY_LICENSE_KEY_LITE";

    //////////////////////////////////////////////////
    // フィールド
    //////////////////////////////////////////////////
    public Transform gpStoreKitManager;

    private static ShopManage gpInst = null;

    void Awake() {
        // Keeps the first instance and destroys any later copy, so the static methods reach only
        // the first one.
        if (gpInst != null ) {
            Destroy(gameObject);
        } else {
            gpInst = this;
            DontDestroyOnLoad(gpInst);
        }
    }

    //////////////////////////////////////////////////
    // 静的メソッド
    //////////////////////////////////////////////////
    public static bool IsInitialized() {
        // With no instance, the wrappers report ready, finished and successful, except
        // GetDialogResult.
        if (gpInst != null) {
            return gpInst.isInitialized();
        } else {
            return true;
        }
    }

    public static bool RequestBuy(eItem item_id) {
        if (gpInst != null) {
            return gpInst.requestBuy(item_id);
        } else {
            return true;
        }
    }
    public static bool ExecBuy() {
        if (gpInst != null) {
            return gpInst.execBuy();
        } else {
            return true;
        }
    }
    public static bool GetBuyResult() {
        if (gpInst != null) {
            return gpInst.getBuyResult();
        } else {
            return true;
        }
    }

    public static bool RequestDialog() {
        if (gpInst != null) {
            return gpInst.requestDialog();
        } else {
            return true;
        }
    }
    public static bool ExecDialog() {
        if (gpInst != null) {
            return gpInst.execDialog();
        } else {
            return true;
        }
    }
    public static bool GetDialogResult() {
        if (gpInst != null) {
            return gpInst.getDialogResult();
        } else {
            // Without an instance, the dialog counts as declined.
            return false;
        }
    }

    //////////////////////////////////////////////////
    // 動的メソッド
    ///////////////////////////////////////////////////
    private void DebugLog(string text) {
    }

    void Start() {
        // AndroidJavaClass を インスタンス化してクラスを持ってきます。
        AndroidJNI.AttachCurrentThread();
        mActivityClass = new AndroidJavaClass("com.dalvador.KiwiActivity");
        // Reads the activity instance from a static field of the Java class; the calls that follow
        // need it to be set.
        mActivityInst = mActivityClass.GetStatic<AndroidJavaObject>("s_Inst");

        // Callのメソッドを使用して共有メソッドを実行します。
        mActivityInst.Call("InitSendMessage", gameObject.name);

        mInitFlag = false;
        mBuyItemIdx = -1;
        mBuyExec = false;
        mBuyResult = false;
        mDialogExec = false;
        mDialogResult = false;

        mMode = eMode.Start;

        // These handlers are removed in OnDestroy, so the events keep no reference to a destroyed
        // object.
        GoogleIABManager.queryInventorySucceededEvent += ShopManage_InventorySuccess;
        GoogleIABManager.queryInventoryFailedEvent += ShopManage_InventoryFailed;
        GoogleIABManager.purchaseSucceededEvent += ShopManage_PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent += ShopManage_PurchaseFailed;

        // Full and lite builds use separate keys and product lists, chosen by the app type.
        if (GlobalDataManage.IsAppTypeFull()) {
            GoogleIAB.init(mPublicKey);
            GoogleIAB.queryInventory(mItemIDBuf);
        } else {
            GoogleIAB.init(mPublicKeyLite);
            GoogleIAB.queryInventory(mItemIDBufLite);
        }
    }

    void OnDestroy() {
        // Be sure to remove the event listeners
        GoogleIABManager.queryInventorySucceededEvent -= ShopManage_InventorySuccess;
        GoogleIABManager.queryInventoryFailedEvent -= ShopManage_InventoryFailed;
        GoogleIABManager.purchaseSucceededEvent -= ShopManage_PurchaseSuccess;
        GoogleIABManager.purchaseFailedEvent -= ShopManage_PurchaseFailed;
    }

    // メソッド
    //////////////////////////////////////////////////
    private bool isInitialized() {
        return mInitFlag;
    }

    private bool requestBuy(eItem item_id) {
        // One job at a time: refused before initialization or while a buy or dialog is running.
        if (!mInitFlag || mBuyExec || mDialogExec) {
            return false;
        }

        int item_no = (int)item_id;
        // Rejects None (-1) and Max, leaving 0 to 7.
        if (item_no < 0 || item_no >= (int)eItem.Max) {
            return false;
        }

        mBuyItemIdx = item_no;
        mBuyExec = true;

        mBuyResult = false;

        return true;
    }

    private bool execBuy() {
        return !mBuyExec;
    }

    private bool getBuyResult() {
        return mBuyResult;
    }

    private bool requestDialog() {
        if (!mInitFlag || mBuyExec || mDialogExec) {
            return false;
        }

        mDialogExec = true;
        mDialogResult = false;

        return true;
    }

    private bool execDialog() {
        return !mDialogExec;
    }

    private bool getDialogResult() {
        return mDialogResult;
    }

    void Update() {
        switch (mMode) {
            case eMode.Start:
                // Set on the first Update, without waiting for the inventory query to answer.
                mInitFlag = true;
                mMode = eMode.Exec;
                break;

            case eMode.Exec:
                // A buy is taken before a dialog if both flags are set.
                if (mBuyExec) {
                    mMode = eMode.Buy_Start;

                } else if (mDialogExec) {
                    mMode = eMode.Dialog_Start;
                }
                break;

            case eMode.Buy_Start:
                mBuyResult = false;
                mMode = eMode.Buy_Payment;
                break;

            case eMode.Buy_Payment:
                // ShopManage_PurchaseProduct returns true in every case, so this always moves on
                // to Buy_Issue.
                if (ShopManage_PurchaseProduct(mBuyItemIdx)) {
                    mMode = eMode.Buy_Issue;
                } else {
                    mMode = eMode.Buy_End;
                }
                break;

            case eMode.Buy_Issue:
                // Stays here until a GoogleIAB purchase event sets the mode to Buy_End.
                break;

            case eMode.Buy_End:
                mMode = eMode.Exec;
                // Clearing the flag here makes ExecBuy return true only once the mode is back at
                // Exec.
                mBuyExec = false;
                break;

            case eMode.Dialog_Start:
                {
                    mDialogResult = false;
                    if (mActivityInst.Call<bool>("DispDialog_Jump")) {
                        UnityEngine.Debug.Log("DispDialog_Jump call success");
                        mMode = eMode.Dialog_Wait;
                    } else {
                        UnityEngine.Debug.Log("DispDialog_Jump call failed");
                        mMode = eMode.Dialog_End;
                    }
                }
                break;

            case eMode.Dialog_Wait:
                // Polled once per frame until the Java side reports the dialog closed; a result of
                // 1 counts as accepted.
                if (!CheckDialogOpen()) {
                    mDialogResult = (mActivityInst.Call<int>("GetDialogResult") == 1);
                    mMode = eMode.Dialog_End;
                }
                break;

            case eMode.Dialog_End:
                mMode = eMode.Exec;
                mDialogExec = false;
                break;

            case eMode.End:
                break;
        }
    }

    private bool CheckDialogOpen() {

        return mActivityInst.Call<bool>("CheckDialogOpen");
    }

    //#############################
    // GoogleIAB用コールバック
    //#############################
    public void ShopManage_InventorySuccess(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
        // For each owned purchase, the first matching product ID decides what to unlock, and all
        // data is saved after each unlock.
        foreach (var purchase in purchases) {
            DebugLog("purchase : " + purchase);

            if (GlobalDataManage.IsAppTypeFull()) {
                for (int i = 0; i < mItemIDBuf.Length; i++) {
                    if (mItemIDBuf[i] == purchase.productId) {
                        switch ((eItem)i) {
                            case eItem.FullGame:
                                GlobalDataManage.OpenFullGame();
                                break;
                            case eItem.ExtraStage:
                                GlobalDataManage.OpenExtraStage();
                                break;
                            default:
                                // Costume items map to costume index i-1, so Costume0 at index 1
                                // enables costume 0.
                                GlobalDataManage.SetCostumeEnable(i - 1);
                                break;
                        }
                        GlobalDataManage.SaveAll();
                        break;
                    }
                }
            } else {
                for (int i = 0; i < mItemIDBufLite.Length; i++) {
                    if (mItemIDBufLite[i] == purchase.productId) {
                        switch ((eItem)i) {
                            case eItem.FullGame:
                                GlobalDataManage.OpenFullGame();
                                break;
                            case eItem.ExtraStage:
                                GlobalDataManage.OpenExtraStage();
                                break;
                            default:
                                GlobalDataManage.SetCostumeEnable(i - 1);
                                break;
                        }
                        GlobalDataManage.SaveAll();
                        break;
                    }
                }
            }
        }
    }

    public void ShopManage_InventoryFailed(string error) {
        DebugLog("InventoryFailed : " + error);
    }

    public bool ShopManage_PurchaseProduct(int product_idx) {
        DebugLog("PurchaseProduct : " + product_idx);

        if (GlobalDataManage.IsAppTypeFull()) {
            // Only starts the purchase; its outcome arrives through the purchase events.
            GoogleIAB.purchaseProduct(mItemIDBuf[product_idx]);
        } else {
            GoogleIAB.purchaseProduct(mItemIDBufLite[product_idx]);
        }

        return true;
    }

    public void ShopManage_PurchaseSuccess(GooglePurchase purchase) {
        DebugLog("PurchaseSuccess : " + purchase);

        // Setting Buy_End from the callback ends the wait in Buy_Issue.
        mMode = eMode.Buy_End;
        mBuyResult = true;
    }

    public void ShopManage_PurchaseFailed(string error) {
        DebugLog("PurchaseFailed : " + error);

        mMode = eMode.Buy_End;

        // A failure still counts as success if local data already shows the item unlocked (buying
        // Costume2, index 3, checks costume 2) or if the error says the item is already owned.
        mBuyResult = false;
        switch ((eItem)mBuyItemIdx) {
            case eItem.FullGame: mBuyResult = GlobalDataManage.IsFullGame(); break;
            case eItem.ExtraStage: mBuyResult = GlobalDataManage.CheckExtraStageOpen(); break;
            default: mBuyResult = GlobalDataManage.CheckCostumeEnable(mBuyItemIdx-1); break;
        }
        if (error.Contains("Item Already Owned")) {
            mBuyResult = true;
        }
    }
}
