/*
 * Sets up one buy button of the booster screen and runs a purchase when it is pressed. setButton
 * takes the pack id, count, price and remaining count, works out whether the user lacks credit or
 * character space, and chooses between the plain button and the rare-ticket button based on the
 * server promotion flag. buyExcute then either shows a message for those cases or passes the
 * stored values to the shared worker. When the promotion is on, a sale manager callback and a
 * server query drive the star-3 text, which blinks from Update while a sale is running.
 */
using System.Collections;
using UnityEngine;

public class BoosterPack_BuyButton : MonoBehaviour
{
	/// <summary>
	/// Timer units for the blink cycle in calcBringRate: 36 units fully visible, 12 fading out and
	/// 12 fading in, 60 in all.
	/// </summary>
	const int  ACTIVETIME	= 36;
	const int ERASETIME		= 12;
	
    public UIButton buyButton_;
    public SpriteText buyText_;
    public SpriteText priceText_;
    
    public UIButton rarityBuyButton_; // 「レアカードお迎え券を使ってお迎えにいく」ボタン
    public SpriteText rarityBuyText_; // 「レアカードお迎え券を使ってお迎えにいく」ボタンのテキスト
    public SpriteText raritySkillText_; // スキルによる★3確率説明
    public Color normalCreditColor_;
    
    public GameObject priceDownObj_;
    public Color priceDownTextColor_;
    
    public Color invalidColor_;
    
    private string packId_;
    /// <summary>
    /// Count passed to the worker; for packs with an amount other than 1, setButton replaces it
    /// with the table's gift quantity.
    /// </summary>
    private int amount_;    			// ガチャ回数
    private int price_;     			// 必要クレジット数
    private int credit_;    			// 現在クレジット数
    private bool useItem_;  			// ガチャチケットを使用するか
    private BoosterPack_Work worker_;
    
    private bool mIsInSalePeriod; // セール中かどうか

    private bool mIsEnablePackPromotion;
    
    /// <summary>
    /// Set only by setButton; buyExcute checks noMoneyFlag before noSpaceFlag.
    /// </summary>
    private bool noSpaceFlag = false;
    private bool noMoneyFlag = false;
    
    /// <summary>
    /// The count as passed to setButton, used in the no-capacity message even when amount_ was
    /// replaced.
    /// </summary>
    private int amountForMessage = 1;

    // 振りタイマー.
    float bringTimer_ = 0.0f;
    
    private void Start()
    {
        // サーバー設定で有効になっているか
        this.mIsEnablePackPromotion = Singleton<OnOffTableAccessor>.Instance.checkEnable("boosterPackPromotion", false);
        
        // Registration needs both the rare button and the server flag; OnDestroy tests the same
        // two conditions, so a registration made here is removed there.
        if ( rarityBuyButton_ && this.mIsEnablePackPromotion )
        {
            // セール管理の初期処理
            ServiceLocator<PoliticBoosterSaleManager>.Instance.setUp();
            
            // UI更新コールバック登録
            ServiceLocator<PoliticBoosterSaleManager>.Instance.registerUICallback(this.updateRarityTextState);
        }
    }

    private void Update()
    {
        // タイマーにより文字を消したりアクティブにしたりする。
        if(raritySkillText_ && raritySkillText_.Text != null && this.mIsInSalePeriod)
        {
            this.setRarityTextAlpha(this.calcBringRate());
        }
    }
    
    public void OnDestroy()
    {
        if ( rarityBuyButton_ && this.mIsEnablePackPromotion )
        {
            // UI更新コールバック解除
            ServiceLocator<PoliticBoosterSaleManager>.Instance.unregisterUICallback(this.updateRarityTextState);
        }
    }
    
    // 購入ボタンのセッティング
    public void setButton(int amount, int price, string packId,
                          BoosterPack_Work worker, int remainCount, bool priceDown,
                          BoosterPackObject.BoosterType boosterType,
                          bool useItem = false)
    {
        if(priceDownObj_)
        {
            if(priceDown)
            {
                priceDownObj_.active = true;
            }
            else
            {
                priceDownObj_.active = false;
            }
        }
        
        // クレジット数取得
        UserStatus _us = Singleton<UserStatus>.Instance;
        
        // クレジット数
        int credit = _us.getResourceValue(UserStatus.resourcesCreditKeyName_g);
        
        // 現在のキャラクター数
        int now = _us.NowCharacterCount;
        // 最大キャラクター数
        int max = _us.MaxCharacterCount;
        
        // ガチャ1回ごとに使用するクレジット数
        this.credit_ = credit;
        this.price_ = price;
        this.packId_ = packId;
        this.worker_ = worker;
        this.amount_ = amount;
        this.useItem_ = useItem;
        this.amountForMessage = amount;
        
        var accessor = Singleton<BoosterPackTableAccessor>.Instance;
        // Example: amount 10 with a table quantity of 11 shows and draws 11, while the remain and
        // space checks below still use 10.
        if ( amount != 1 )
        {
            // 値段はrecoveryだが回数はquantityをつかう
            this.amount_ = accessor.getGiftQuantity ( packId );
        }
        
        MessageTableAccessor _mta = Singleton<MessageTableAccessor>.Instance;

        // The text key depends on whether a ticket is used; the count shown is amount_ after the
        // table substitution.
        string buyText = string.Format(_mta.getMessage(
            useItem  ? "BOOSTER_MSG_BUY_TICKET" : "BOOSTER_MSG_BUY"), this.amount_);
        
        buyText_.Text = buyText;

        if( rarityBuyButton_ )
        {
            // キャンペーン中なら
            if ( Singleton<OnOffTableAccessor>.Instance.checkEnable("boosterPackPromotion", false) == true )
            {
                this.buyButton_.gameObject.SetActiveRecursively( false );
                this.rarityBuyButton_.gameObject.SetActiveRecursively( true );
                if ( rarityBuyText_ )
                {
                    rarityBuyText_.Text = buyText;
                }
                
                this.getBoosterPackDrawingStateFromServer();
            }
            else
            {
                this.buyButton_.gameObject.SetActiveRecursively( true );
                this.rarityBuyButton_.gameObject.SetActiveRecursively( false );
            }
        }

        if (priceText_ != null)
        {
            priceText_.Text = price.ToString();
        }

        noSpaceFlag = false;
        noMoneyFlag = false;
        // Lack of credit counts only when no item is used; a remainCount below 0 means no limit,
        // while remainCount 3 against amount 10 also takes this no-money path.
        if (((useItem == false) && (credit < price)) || ((remainCount >= 0) && (remainCount < amount)) ) {
            noMoneyFlag = true;
            if (priceText_ != null) {
                priceText_.Color = invalidColor_;
            }
        } else if (boosterType == BoosterPackObject.BoosterType.Character &&
                   max - now < amount) {
            noSpaceFlag = true;
        } else {
            // Only the active button is put back to the normal state; in the two flag cases
            // neither button state is touched.
            if ( buyButton_.gameObject.active == true )
            {
                 buyButton_.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
            else if ( rarityBuyButton_.gameObject.active == true )
            {
                 rarityBuyButton_.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
            
            buyText_.Color = normalCreditColor_;
            if (priceText_ != null) {
                if(priceDown)
                {
                    priceText_.Color = priceDownTextColor_;
                }
                else
                {
                    priceText_.Color = Color.white;
                }
            }
        }
    }
    
    // 購入実行
    public void buyExcute()
    {
        // ガチャチケットを使用する場合
        if (this.gameObject.transform.parent.name == "ticketButton" &&
            ((Singleton<OnOffTableAccessor>.Instance.checkEnable("bp_btn", true)) == false))
        {
            return;
        }

        if (worker_.on_)
        {
            return;
        }
        
        // The buttons are disabled through the scene before any branch runs, so each message
        // window turns them back on when it closes.
        worker_.boosterPack_.EnableButtonAll(false);

        if (noMoneyFlag)
        {
            MessageTableAccessor _mtm = Singleton<MessageTableAccessor>.Instance;
            
            string contentMessage = _mtm.getMessage("BOOSTER_MSG_NO_MONEY");

            // ウィンドウを作成する
            ServiceLocator<WindowController>.Instance.createMessageWindowCS(contentMessage, true, false, true, delegate(WindowController.WindowResult winResult) {
                this.worker_.boosterPack_.EnableButtonAll(true);
            });
        }
        else if (noSpaceFlag)
        {
            MessageTableAccessor _mtm = Singleton<MessageTableAccessor>.Instance;
            
            var packName = Singleton<BoosterPackTableAccessor>.Instance.getPackName(this.packId_);
            var amount = this.amountForMessage;

            string contentMessage = string.Format(_mtm.getMessage("BOOSTER_MSG_NO_CAPACITY"), packName, amount);
            
            // ウィンドウを作成する
            ServiceLocator<WindowController>.Instance.createMessageWindowCS(contentMessage, true, false, true, delegate(WindowController.WindowResult winResult) {
                this.worker_.boosterPack_.EnableButtonAll(true);
            });
        }
        else
        {
            // Passes the values stored by the last setButton call; amount_ may be the table's gift
            // quantity.
            worker_.excute(packId_, amount_, credit_, price_, useItem_);
        }
    }
    
    
    #region 確定演出、当選レア度補正の演出
    /// <summary>
    /// サーバからガチャの状態を取得する
    /// </summary>
    private void getBoosterPackDrawingStateFromServer()
    {
        ServiceLocator<RpcQueue>.Instance.reliable(
            delegate(object sender)
            {
                WebApiClient client = (WebApiClient)sender; 
                
                if(client == null)
                {
                    Debug.LogWarning("WebApiClient is null is getBoosterPackDrawingStateFromServer, we won't call getBoosterPackDrawingState");
                    return;
                }
                
                // The reply goes to onGetBoosterPackDrawingStateCompleted, using packId_ as it is
                // when the queue runs this delegate.
                client.getBoosterPackDrawingState(this.packId_,
                        this.onGetBoosterPackDrawingStateCompleted);
            }
        );
        
    }
    
    /// <summary>
    /// ガチャ状態取得完了コールバック
    /// </summary>
    /// <param name="result"></param>
    private void onGetBoosterPackDrawingStateCompleted(object result)
    {
        if(!this.raritySkillText_)
        {
            return;
        }
        
        // A null reply gives a null table and stops here; a reply of another type makes the cast
        // throw.
        var resultHashtable = ((Hashtable)result);
        if (resultHashtable == null)
        {
            return;
        }
        
        // -1 stands for a value that is absent; both values must come back above 0 for the text to
        // show.
        double remainingDrawingCount = -1.0d;
        double minDrawnSkillCountDefine = -1.0d;
        
        foreach(string resultKey in resultHashtable.Keys)
        {
            if("remainingDrawingCount".Equals(resultKey) && resultHashtable[resultKey] != null)
            {
                // The boxed value is unboxed as double, so the reply has to carry these numbers as
                // doubles.
                remainingDrawingCount = (double)resultHashtable[resultKey];
            }
            else if("minDrawnSkillCountDefine".Equals(resultKey) && resultHashtable[resultKey] != null)
            {
                minDrawnSkillCountDefine = (double)resultHashtable[resultKey];
            }
        }
        
        if(remainingDrawingCount > 0.0d && minDrawnSkillCountDefine > 0.0d)
        {
            raritySkillText_.Text = 
                    string.Format(Singleton<MessageTableAccessor>.Instance.getMessage("TWMSG_BOOSTER_PACK_RARITY_TEXT"),
                                  remainingDrawingCount, minDrawnSkillCountDefine);
            setRarityTextAlpha(1.0f);
        }
        else
        {
            // Empty text hides the chance message, while setRarityTextAlpha and Update still act
            // on it because Text is not null.
            raritySkillText_.Text = string.Empty;
        }
    }

    /// <summary>
    /// セール状態更新通知
    /// </summary>
    /// <param name="isInSalePeriod"></param>
    /// <param name="saleEndTime"></param>
    private void updateRarityTextState(bool isInSalePeriod, long saleEndTime)
    {
        // セール中かどうかを設定する
        this.mIsInSalePeriod = isInSalePeriod;
        
        // フラグが立っていなければ光らせる。
        this.setRarityTextNoBring();
        // The drawing state is requested again on every sale update, so the text follows the
        // server.
        getBoosterPackDrawingStateFromServer();
    }
    
    private void setRarityTextNoBring()
    {
        if(this.raritySkillText_ && this.mIsInSalePeriod == false)
        {
            setRarityTextAlpha(1.0f);            
        }        
    }
    
    /// <summary>
    /// ★3確定チャンスの文字の文字のアルファ値を設定
    /// </summary>
    private void setRarityTextAlpha(float alpha)
    {
        // Color is a struct, so it is copied, changed and assigned back; changing only the copy
        // would leave the text unchanged.
        if( this.raritySkillText_ && this.raritySkillText_.Text != null )
        {
            Color color = this.raritySkillText_.Color;
            color.a = alpha;
            this.raritySkillText_.Color = color;
        }
    }
	
	/// <summary>
    /// フレームの値を元に光る加減
    /// </summary>
    private float calcBringRate()
    {
        // Example: at timer 42 the rate is 1 - (1/12)*6 = 0.5 while fading out, at 54 it is
        // (1/12)*6 = 0.5 while fading in, and up to 36 it stays 1.
        float rate = 1.0f;            
        float unit = (1.0f / ERASETIME);
        
        if( bringTimer_ > ( ACTIVETIME + ERASETIME ) ) {
            // 0 -> 1
            rate = (unit * ( bringTimer_ - ( ACTIVETIME + ERASETIME ) ));        
        } else if( bringTimer_ > ACTIVETIME ) {
            // 1 -> 0
            rate = 1.0f - (unit * ( bringTimer_ - ACTIVETIME ));
        }
        
        // 更新する。
        bringTimer_ = bringTimer_ < (ACTIVETIME + ERASETIME + ERASETIME)  ? bringTimer_ + ((ACTIVETIME + ERASETIME + ERASETIME) * Time.deltaTime) : 0;
        
        return rate;        
    }
    #endregion
}
