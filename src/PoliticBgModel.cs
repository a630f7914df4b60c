/*
 * Loads and places a political map's two background models, near and far, and reports completion
 * through a callback. PoliticBgModel picks asset names by map type, creates one BgModelWork per
 * slot and starts an asynchronous load for each. Each load delegate instantiates its prefab under
 * this transform and clears that slot's loading flag. Update moves from wait to main once no slot
 * is still loading, and fires the pending callback at that point. setup only runs in the init
 * phase, so clear must reset the component before another setup.
 */
using UnityEngine;

/// <summary>
/// Holds one background slot: the names used to load it, its local position, the spawned model and
/// whether its load is still outstanding.
/// </summary>
public class BgModelWork
{
	public BgModelWork(string assetName, string resourceName, Vector3 pos)
	{
		isLoading_		= false;
		assetName_		= assetName;
		groupName_		= string.Empty;
		resourceName_	= resourceName;
		pos_			= pos;
	}

	/// <summary>
	/// Removes the Animation and ModelEffectModifier components from the spawned model, so the
	/// background stays static on devices that are not High performance.
	/// </summary>
	private void deleteAnimation()
	{
		Animation a = model_.GetComponent<Animation>();
		if(null != a) {
			GameObject.Destroy(a);
		}

		ModelEffectModifier modifier = model_.GetComponent<ModelEffectModifier>();
		if( null != modifier ) {
			GameObject.Destroy(modifier);
		}
	}

	/// <summary>
	/// Instantiates the loaded prefab as a child of parent at pos_ with no rotation, then removes
	/// every MeshCollider in its hierarchy.
	/// </summary>
	public void	setup(GameObject prefab, Transform parent)
	{
		model_ = GameObject.Instantiate(prefab) as GameObject;
		model_.transform.parent			= parent;
		model_.transform.localPosition	= pos_;
		model_.transform.localRotation	= Quaternion.identity;

		MeshCollider[] colliders = model_.GetComponentsInChildren<MeshCollider>();
		for ( int i = 0; i < colliders.Length; i++ )
		{
			GameObject.DestroyObject( colliders[ i ] );
		}

		Configs config = ServiceLocator<Configs>.Instance;
		// Only High performance devices keep the model's animation. Only when an Animation exists
		// is a ModelEffectModifier added, targeting the parent object.
		if(config.Performance == Configs.DevicePerformance.High) {
			// アニメーションを付ける
			Animation anim = model_.GetComponent<Animation>();
			if(null != anim) {
				ModelEffectModifier modifier	= model_.AddComponent<ModelEffectModifier>();
                modifier.transform.parent       = parent;
				modifier.TargetObject			= parent.gameObject;
			}
		} else {
			// アニメーションを削除する
			this.deleteAnimation();
		}

		// These settings apply only when the root has no Renderer of its own. Each child renderer
		// then loses shadows, switches to the Transparent/Bg shader and gets repeat wrapping with
		// bilinear filtering on its texture.
		if (null == model_.renderer)
		{
			Renderer[] renderTable = model_.transform.GetComponentsInChildren<Renderer>();
			foreach (Renderer element in renderTable)
			{
				element.castShadows			= false;
				element.receiveShadows		= false;
				element.material.shader		= Shader.Find("Transparent/Bg");
				element.transform.localRotation = Quaternion.identity;
				Texture texture = element.material.mainTexture;
				if (null != texture)
				{
					texture.wrapMode = TextureWrapMode.Repeat;
					texture.filterMode = FilterMode.Bilinear;
				}
			}
		}
	}

	/// <summary>
	/// Safe to call repeatedly; model_ is nulled after destroying, and a pending load is dropped.
	/// </summary>
	public void release()
	{
		isLoading_ = false;
		if (null != model_)
		{
			GameObject.Destroy(model_);
			model_ = null;
		}
	}

	public GameObject model_;
	public bool isLoading_;
	public string assetName_;
	public string groupName_;
	public string resourceName_;
	public Vector3 pos_;
};

public class PoliticBgModel : MonoBehaviour
{
	enum Phase
	{
		init,
		wait,
		main,
	};

	const float upOffset_ = 15.0f;
	/// <summary>
	/// Slot indices into modelWork_; bgMax_ is the slot count and bounds every loop over the slots.
	/// </summary>
	const int nearID_	= 0;
	const int farID_	= 1;
	const int bgMax_	= 2;

	/// <summary>
	/// The pending callback of this instance.
	/// </summary>
	private Callback				callback_			= null;

	public PoliticMap				map_				= null;
	CountrySettingAccessor			countryTable_;

	Phase				phase_				= Phase.init;
	Material			bgMaterial_			= null;
	BgModelWork[]		modelWork_			= new BgModelWork[bgMax_];

	void Awake()
	{
		countryTable_		= Singleton<CountrySettingAccessor>.Instance;
		clear();
	}

	void OnDestroy()
	{
		release();
	}

	/// <summary>
	/// In the wait phase both slots are polled every frame. Once none reports isLoading_, callback_
	/// fires and the phase becomes main. Main then drops the callback reference, so it fires only
	/// once.
	/// </summary>
	void Update()
	{
		switch (phase_)
		{
			case Phase.init: {
			} break;

			case Phase.wait: {
				int i;
				int count = 0;
				for ( i = 0; i < bgMax_; i++ )
				{
					if ( modelWork_[ i ].isLoading_ )
					{
						count++;
					}
				}
				if( 0 == count )
				{
					if( null != callback_ )
					{
						callback_();
					}

					phase_ = Phase.main;
				}
			} break;

			case Phase.main: {
				if( null != callback_ )
				{
					callback_ = null;
				}
			} break;
		}
	}

	/// <summary>
	/// Chooses the background items by map id. 0 builds the country background from the user's
	/// country. 1 uses the map's item ids, with fallback ids when they are empty. 2 always uses
	/// fixed ids. Any other id passes the map's ids through unchanged.
	/// </summary>
	public bool setup(PoliticUserInfo userInfo, PoliticMapInfo mapInfo, Callback callback)
	{
		string nearBgItem	= mapInfo.NearBgItemId;
		string farBgItem	= mapInfo.FarBgItemId;

		bool result = false;

		switch(mapInfo.MapId)
		{
			case 0:	// 国家エリア
				result = setup(userInfo.Entry.country_, callback);
				break;

			case 1:	// 広域エリア
				{
					if(string.Empty == nearBgItem) {
						nearBgItem = "item13_0000001";
					}
					if(string.Empty == farBgItem) {
						farBgItem  = "item14_0000001";
					}
					result = setup(nearBgItem, farBgItem, userInfo.Entry.Ethnic, callback);
				}
				break;

			case 2:	// 総合エリア
				nearBgItem = "item13_1000001";
				farBgItem  = "item14_2000001";
				result = setup(nearBgItem, farBgItem, userInfo.Entry.Ethnic, callback);
				break;

			default:
				result = setup(nearBgItem, farBgItem, userInfo.Entry.Ethnic, callback);
				break;
		}

		return result;
	}

	/// <summary>
	/// Derives the variation number from the map's active grid height. A height of 30 or less gives
	/// 1; above that, each 4 rows adds one, using integer division. For example, 38 gives (8 / 4) +
	/// 1 = 3, and 33 gives 1.
	/// </summary>
	int	calcVariation()
	{
		int result = 1;
		if(map_.gridActiveH_ > 30) {
			result = ((map_.gridActiveH_ - 30) / 4) + 1;
		}
		return result;
	}

	private bool setup(string country, Callback callback)
	{
		int[] table = {
			nearID_, farID_,
		};

		Vector3[] offsetTable = {
			new Vector3( 0.0f, -1048.0f, -1200.0f ),
			new Vector3( 0.0f,   152.0f, -1200.0f ),
		};

		// With no map, this returns false without calling the callback. If a setup has already
		// run, the callback is called at once and false is returned.
		if (null == map_)
		{
			return false;
		}

		if (Phase.init != phase_)
		{
			callback();
			return false;
		}

		callback_ = callback;

		//-------------------------------------------------
		// ロードする情報を構築する
		//-------------------------------------------------
		{
			// 国名背景ファイル名を構築する
			string AssetName	= countryTable_.getBackDrop( country );

			// The variation is appended as two digits, so variation 3 adds _03. Each resource name
			// then adds _1 or _2 according to loop position.
			AssetName		= AssetName + "_" + calcVariation().ToString( "D2" );

			for ( int i = 0; i < table.Length; i++ )
			{
				// 背景の手前側が奥の背景、背景の奥側が手前の背景に該当するのでテーブルで差し替えている
				int id	= table[ i ];
				string ResourceName	= string.Format( "{0}_{1}", AssetName, ( i + 1 ) );

				// The offset follows the loop position i, while the slot it is stored in comes
				// from table.
				modelWork_[ id ] = new BgModelWork( AssetName, ResourceName, offsetTable[ i ] );
			}
		}

		// ロードする
		for (int i = 0; i < bgMax_; i++)
		{
			BgModelWork	   param	= modelWork_[i];

			// A slot with an empty asset name is logged and skipped. Its isLoading_ stays false,
			// so it does not hold up the wait phase.
			if (string.Empty == param.assetName_)
			{
				Debug.LogError("error: bg model name is empty!!");
				continue;
			}

			string fileName = AssetPathConverter.convertUnity3dUrl(param.assetName_);

			// The flag is set before the request, so it is already true if the loader invokes the
			// delegate immediately, and so Update counts this slot.
			param.isLoading_ = true;
			{
				ServiceLocator<AsyncAssetLoader>.Instance.load(
					fileName, param.resourceName_, param.groupName_,
					delegate( GameObject prefab ) {
						// Runs once the loader has delivered the prefab; isLoading_ is cleared
						// only after placement, so Update reports completion only after both
						// models are in the scene. A slot released meanwhile places nothing.
						if ( !param.isLoading_ ) {
							return;
						}
						param.setup( prefab, transform );
						param.isLoading_ = false;
					}
				);
			}
		}
		// The phase switches to wait only after every load has been requested, so Update cannot
		// finish early.
		phase_ = Phase.wait;

		//-------
		return true;
	}

	/// <summary>
	/// Builds both slots from item ids. The near model's file name comes from the map's setting
	/// table, keyed by the item's parameter id and the ethnic id. The far model uses its parameter
	/// id directly as the asset name. Each slot uses one string as both asset and resource name.
	/// </summary>
	private bool setup( string nearBgItem, string farBgItem, string ethnicId, Callback callback )
	{
		ItemsTableAccessor itemsTable = Singleton<ItemsTableAccessor>.Instance;

		Vector3[] offsetTable = {
			new Vector3( 0.0f, -1048.0f, -1200.0f ),
			new Vector3( 0.0f,   152.0f, -1200.0f ),
		};

		if ( null == map_ )
		{
			return false;
		}

		Pbsm1SettingTableAccessor pbsm1SettingTable = map_.GetPbsm1SettingTableAccessor;

		if ( Phase.init != phase_ )
		{
			callback();
			return false;
		}

		callback_ = callback;

		//-------------------------------------------------
		// ロードする情報を構築する
		//-------------------------------------------------
		{
			// パラメータＩＤの取得
			string paraId = itemsTable.getParameterId( nearBgItem );
			string AssetName = pbsm1SettingTable.getModelFileName( paraId, ethnicId );
			modelWork_[ nearID_ ] = new BgModelWork( AssetName, AssetName, offsetTable[ nearID_ ] );

			// パラメータＩＤの取得
			paraId = itemsTable.getParameterId( farBgItem );
			AssetName = paraId;
			modelWork_[ farID_ ] = new BgModelWork( AssetName, AssetName, offsetTable[ farID_ ] );
		}

		// ロードする
		for ( int i = 0; i < bgMax_; i++ )
		{
			BgModelWork	   param	= modelWork_[ i ];

			if ( string.Empty == param.assetName_ )
			{
				Debug.LogError( "error: bg model name is empty!!" );
				continue;
			}

			string fileName = AssetPathConverter.convertUnity3dUrl( param.assetName_ );

			param.isLoading_ = true;
			{
				ServiceLocator<AsyncAssetLoader>.Instance.load(
					fileName, param.resourceName_, param.groupName_,
					delegate( GameObject prefab ) {
						if ( !param.isLoading_ ) {
							return;
						}
						param.setup( prefab, transform );
						param.isLoading_ = false;
					}
				);
			}
		}
		phase_ = Phase.wait;

		//-------
		return true;
	}

	/// <summary>
	/// Destroys each slot's model and cancels its pending load, so a late delegate places nothing,
	/// then empties the slot.
	/// </summary>
	private void release()
	{
		for (int i = 0; i < bgMax_; i++)
		{
			if (null != modelWork_[i])
			{
				modelWork_[i].release();
				modelWork_[i] = null;
			}
		}
	}

	/// <summary>
	/// Returning to init lets a later setup call proceed; Awake also calls this before any setup.
	/// </summary>
	public void clear()
	{
		release();
		phase_ = Phase.init;
	}
};
