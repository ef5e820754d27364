/*
 * Runs the equipment box popup. Opening the popup checks every hero equipment slot against its
 * maximum level. Clicking open spends jewels, raises one random unmaxed item by one level and
 * shows the result. ClicPopUpkNormalBox must run before ClickOpenBox, because it fills
 * _isItemMaxLv and sets _isGacha, which ClickOpenBox needs both to allow the purchase and to pick
 * an item. ClickOpenBox does its work inside the callback it hands to UserDataManager.useJewel: it
 * writes the new level into the user HERO_EQUIP rows, then fills the result panel from the
 * EQUIPMENT, HEROES and EQUIPMENT_OPTION tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopUpOpenBox : MonoSingleton<UIPopUpOpenBox> {

	private Animator					_animator;
	private UISprite					_spriteKey;
	private UISprite					_spriteGetItem;
	private UISprite					_spriteGetItemBg;
	private UILabel						_beforeBoxInfo;
	private UILabel						_maxLvInfo;
	private UILabel						_NeedjewelCount;

	private string[] _dummyItemList = new string[]{ "Equip_Image_03", "Equip_Image_08", "Equip_Image_01" };
	private string[] _dummyItemListBg = new string[]{"Equip_frame_01","Equip_frame_02","Equip_frame_03"};


	//after open box
	private GameObject					_afterBox;
	private UISprite					_spriteTakeITem;
	private UILabel						_labelItemInfoName;
	private UISprite					_spriteEquipHero;
	private UILabel						_labelLv;
	private UILabel						_labelHeroName;
	private UISprite					_spriteWeapon;
	private UISprite					_spriteArmor;
	private UISprite					_spriteAccessory;
	private UILabel						_labelUpGradeLv;
	private UILabel						_labelUpGradeOption_1;
	private UILabel						_labelUpGradeOption_2;
	private UIButton					_beforeOpenButton;
	/// <summary>
	/// Holds the weapon, armor and accessory sprite objects, in the order of the slot number
	/// _randNum % 3.
	/// </summary>
	private GameObject[]				_equips = new GameObject[3];
	/// <summary>
	/// One flag per equipment slot, indexed hero × 3 + slot; true means that slot is already at its
	/// maximum level. The 36 entries cover up to 12 heroes.
	/// </summary>
	private bool[]						_isItemMaxLv = new bool[ 3 * 12 ];
	private int							heroMaxCount = 0;
	private double						_nowStage = 0;
	/// <summary>
	/// The drawn equipment index, 0-based; the matching EQUIPMENT table row is this value plus one.
	/// </summary>
	private int 						_randNum = 0;
	private int 						count = 0;
	/// <summary>
	/// True when at least one slot can still be upgraded; it is set only in ClicPopUpkNormalBox.
	/// </summary>
	private bool 						_isGacha = false;

	/// <summary>
	/// Shrinks the popup to zero over 0.2 seconds. iTween then calls deactivate by name, so that
	/// method name must stay as it is.
	/// </summary>
	public void Close()
	{
		iTween.ScaleTo(gameObject,iTween.Hash(
			"scale",Vector3.zero,"time",0.2f,"oncomplete","deactivate")
			);	
	}

	public void deactivate()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Clears every max-level flag; the real values arrive when ClicPopUpkNormalBox runs.
	/// </summary>
	void Awake()
	{
		_animator = GetComponent<Animator> ();
		SetChild();
		for (int i = 0; i < 3 * 12; i++) {
			_isItemMaxLv [i] = false;
		}
	}

	/// <summary>
	/// Static, so every instance shares it; Update returns at once until a successful upgrade sets
	/// it.
	/// </summary>
	static bool _openBox = false;
	
	void Update()
	{
		if (!_openBox) 
		{
			return;
		}

	}

	public void ClickOpenBox()
	{
		// Refuses the click when the jewels are below the cost, FORMULA column 1 row 53, or when
		// every slot is already maxed.
		if (MonoSingleton<UserDataManager>.Instance.GetJewel() < MonoSingleton<dataScr>.Instance.getGameDataDouble (DATA_TABLE.FORMULA, 1, 53) || !_isGacha) {
			return;
		}

		// The open button and the max-level notice are hidden before payment; only a payment that
		// returns topaz 0 brings the button back.
		_beforeOpenButton.gameObject.SetActive (false);

		gameObject.transform.GetChild (1).gameObject.SetActive (false);
		_maxLvInfo.gameObject.SetActive (false);

		// The whole upgrade runs inside the useJewel callback, and a topaz value of 0 is treated
		// as a failed payment.
		MonoSingleton<UserDataManager>.Instance.useJewel (MonoSingleton<dataScr>.Instance.getGameDataDouble (DATA_TABLE.FORMULA, 1, 53), (topaz,temp)=>{
			
			
			if(topaz != 0)
			{
				// Redraws until an unmaxed slot comes up. The loop ends only because _isGacha
				// guarantees at least one false flag in this range. Indexes reach heroes × 3 − 1
				// and must stay under the 36 flags.
				do
				{
					_randNum = Random.Range (0, MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows.Count * 3 );
				}
				while (_isItemMaxLv [_randNum] == true);

				// Example: _randNum 7 gives hero 2 and slot 7 % 3 = 1, the second of that hero's
				// three items.
				int heroIndex = _randNum / 3;
				
				//select item Image
				_spriteTakeITem.spriteName = MonoSingleton<dataScr>.Instance.getGameData (DATA_TABLE.EQUIPMENT, 2, _randNum + 1);
				
				//select item info
				_labelItemInfoName.text = "[00FFFF]" + MonoSingleton<dataScr>.Instance.getLanguageGameData (DATA_TABLE.EQUIPMENT, 5, _randNum + 1);
				
				//select hero by string
				string strHero = MonoSingleton<dataScr>.Instance.getGameData (DATA_TABLE.EQUIPMENT, 3, _randNum + 1);
				// Finds the hero whose HEROES column 1 equals the item's EQUIPMENT column 3, then
				// takes the icon from column 3 of the first match.
				List<DataRow> heroRows = MonoSingleton<dataScr>.Instance.getGameDataQuery ("select * from " + MonoSingleton<dataScr>.Instance.DATA_TABLE_STRING [(int)DATA_TABLE.HEROES] + " where " +  MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Columns[1] + "='" + strHero + "'");
				object heroIcon;
				if(!heroRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Columns[3], out heroIcon))
				{
					Debug.LogError("icon not found");
				}
				_spriteEquipHero.spriteName = heroIcon.ToString();
				
				//select hero by index
				string strItem = MonoSingleton<dataScr>.Instance.getGameData ( DATA_TABLE.EQUIPMENT , 1 , _randNum + 1 );
				int itemSeq = 0;
				string IdString = string.Empty;
				bool isCharge = false;
				// Scans the user's HERO_EQUIP rows for the first row whose VALUE2 matches the
				// item's EQUIPMENT column 1 and whose VALUE level is below EQUIPMENT column 10 of
				// that row. That row gains one level and ACTIVE becomes "2", and itemSeq keeps its
				// 1-based row number.
				for(int i = 0; i < MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows.Count * 3; i++)
				{
					IdString = MonoSingleton<dataScr>.Instance.getUserData(USER_ROW.HERO_EQUIP , USER_COLUMN.VALUE2 , i + 1);
					if (strItem == IdString)
					{
						if(MonoSingleton<dataScr>.Instance.getUserDataDouble( USER_ROW.HERO_EQUIP , USER_COLUMN.VALUE , i + 1 ) 
							< MonoSingleton<dataScr>.Instance.getGameDataDouble( DATA_TABLE.EQUIPMENT , 10 , i + 1))
						{
							double itemLvCount = MonoSingleton<dataScr>.Instance.getUserDataDouble( USER_ROW.HERO_EQUIP , USER_COLUMN.VALUE , i + 1 );
							MonoSingleton<dataScr>.Instance.setUserData (USER_ROW.HERO_EQUIP, USER_COLUMN.VALUE, (itemLvCount + 1).ToString (), i + 1);
							MonoSingleton<dataScr>.Instance.setUserData (USER_ROW.HERO_EQUIP, USER_COLUMN.ACTIVE, "2", i + 1);
							itemSeq = i + 1;
							
							isCharge = true;
							break;
						}
					}
				}

				// When no row was upgraded, the callback returns here, so no animation or result
				// text is shown.
				if(!isCharge)
				{
					Debug.Log("itemSeq=" + itemSeq );
					Debug.Log("eqString=" + strItem );
					Debug.Log("idString=" + IdString );
					return;
				}
				_openBox = true;
				_animator.SetTrigger ("clickBox");
				
				_nowStage = MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().GetStageNum();
				
				_labelUpGradeLv.text = MonoSingleton<dataScr>.Instance.getUserData( USER_ROW.HERO_EQUIP , USER_COLUMN.VALUE , itemSeq );
				// Adds the box cost to the running total of topaz spent, kept in TOTAL_TOPAZ_USE
				// row 1.
				MonoSingleton<dataScr>.Instance.setUserData( USER_ROW.TOTAL_TOPAZ_USE , USER_COLUMN.VALUE ,
			                                     ( MonoSingleton<dataScr>.Instance.getUserDataDouble( USER_ROW.TOTAL_TOPAZ_USE , USER_COLUMN.VALUE , 1 ) + MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.FORMULA , 1 , 53 ) ).ToString() , 1 );

				// Shows the step just made from the new level; for example, a level of 5 gives
				// "Lv.4 -> Lv.5".
				_labelLv.text = "Lv." + (MonoSingleton<dataScr>.Instance.getUserDataDouble( USER_ROW.HERO_EQUIP , USER_COLUMN.VALUE , itemSeq ) - 1).ToString() + " -> " + "Lv." + MonoSingleton<dataScr>.Instance.getUserDataDouble( USER_ROW.HERO_EQUIP , USER_COLUMN.VALUE , itemSeq ).ToString() ;
				_labelHeroName.text = MonoSingleton<dataScr>.Instance.getLanguageGameData( DATA_TABLE.EQUIPMENT , 5 , _randNum + 1 );
				// The hero's three item sprites come from EQUIPMENT rows heroIndex × 3 + 1 to + 3;
				// for hero 2 these are rows 7, 8 and 9.
				_spriteWeapon.spriteName = MonoSingleton<dataScr>.Instance.getGameData ( DATA_TABLE.EQUIPMENT , 2 , heroIndex * 3 + 1 );
				_spriteArmor.spriteName = MonoSingleton<dataScr>.Instance.getGameData ( DATA_TABLE.EQUIPMENT , 2 , heroIndex * 3 + 2 );
				_spriteAccessory.spriteName = MonoSingleton<dataScr>.Instance.getGameData ( DATA_TABLE.EQUIPMENT , 2 , heroIndex * 3 + 3 );
				_labelUpGradeLv.text = MonoSingleton<dataScr>.Instance.getUserData( USER_ROW.HERO_EQUIP , USER_COLUMN.VALUE , itemSeq );
				
				//select upgrade information
				List<DataRow> itemRows = MonoSingleton<dataScr>.Instance.getGameDataQuery ("select * from " + MonoSingleton<dataScr>.Instance.DATA_TABLE_STRING [(int)DATA_TABLE.EQUIPMENT] + " where " +  MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT).Columns[1] + "='" + strItem + "'");
				// Reads two options from the item's EQUIPMENT row: their ids from columns 7 and
				// 11, base values from columns 8 and 12, and per-level steps from columns 9 and
				// 13.
				object value_1;
				if(!itemRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT).Columns[8], out value_1))
				{
					Debug.LogError("val1 not found");
				}
				object value_2;
				if(!itemRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT).Columns[12], out value_2))
				{
					Debug.LogError("val2 not found");
				}
				object level_1;
				if(!itemRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT).Columns[9], out level_1))
				{
					Debug.LogError("lv1 not found");
				}
				object level_2;
				if(!itemRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT).Columns[13], out level_2))
				{
					Debug.LogError("lv2 not found");
				}
				object id_1;
				if(!itemRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT).Columns[7], out id_1))
				{
					Debug.LogError("id1 not found");
				}
				object id_2;
				if(!itemRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT).Columns[11], out id_2))
				{
					Debug.LogError("id2 not found");
				}
				
				
				//calcurate option value
				List<DataRow> optionRows = MonoSingleton<dataScr>.Instance.getGameDataQuery("select * from " + MonoSingleton<dataScr>.Instance.DATA_TABLE_STRING[(int)DATA_TABLE.EQUIPMENT_OPTION] + " where " +
				                                                                            MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION).Columns[1] + "='" + id_1.ToString() +
				                                                                            "' or " +
				                                                                            MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION).Columns[1] + "='" + id_2.ToString() + "'");


				// Option rows are fetched for either id. When both ids are equal only one row
				// comes back, and the second state number then reuses the first.
				object stateNo_1;
				if(!optionRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION).Columns[4], out stateNo_1))
				{
					Debug.LogError("stateNo1 not found");
				}

				object stateNo_2;
				if(optionRows.Count == 1)
				{
					stateNo_2 = stateNo_1;
				}
				else
				{
					if(!optionRows[1].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION).Columns[4], out stateNo_2))
					{
						Debug.LogError("stateNo2 not found");
					}
				}

				object effect_1;
				object effect_2;


				// Option text comes from EQUIPMENT_OPTION column 6 when the IS_KOREA preference is
				// 0, and from column 7 otherwise. When the ids are equal, both texts are taken
				// from row 0.
				if(PlayerPrefs.GetInt(Constant.Constant.IS_KOREA) == 0)
				{
					if(!optionRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION).Columns[6],out effect_1))
					{
						Debug.LogError("desc1 not found");
					}
					
					if(id_1.ToString() == id_2.ToString())
					{
						
						if(!optionRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION).Columns[6],out effect_2))
						{
							Debug.LogError("desc2 not found");
						}
					}
					else
					{
						if(!optionRows[1].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION).Columns[6],out effect_2))
						{
							Debug.LogError("desc2 not found");
						}
					}
				}
				else
				{
					if(!optionRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION).Columns[7],out effect_1))
					{
						Debug.LogError("desc1 not found");
					}
					
					if(id_1.ToString() == id_2.ToString())
					{
						
						if(!optionRows[0].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION).Columns[7],out effect_2))
						{
							Debug.LogError("desc2 not found");
						}
					}
					else
					{
						if(!optionRows[1].TryGetValue(MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.EQUIPMENT_OPTION).Columns[7],out effect_2))
						{
							Debug.LogError("desc2 not found");
						}
					}
				}		
					//text setting
				int valueInt1;
				if(!int.TryParse(value_1.ToString(),out valueInt1))
				{
					Debug.LogError("val 1 not found");
				}
				int valueInt2;
				if(!int.TryParse(value_2.ToString(), out valueInt2))
				{
					Debug.LogError("val 2 not found");
				}
				int levelInt1;
				if(!int.TryParse(level_1.ToString(),out levelInt1))
				{
					Debug.LogError("lv 1 not found");
				}
				int levelInt2;
				if(!int.TryParse(level_2.ToString(),out levelInt2))
				{
					Debug.LogError("lv 2 not found");
				}
				
				// Each option value is its base plus its step times the new level; for example,
				// base 50, step 10 and level 3 give 80.
				double resultValue_1 = valueInt1 + (levelInt1 * MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.HERO_EQUIP, USER_COLUMN.VALUE, itemSeq));
				double resultValue_2 = valueInt2 + (levelInt2 * MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.HERO_EQUIP, USER_COLUMN.VALUE, itemSeq));
				
				// A state number of "6" divides by 1000 and any other by 100, so the 80 above
				// shows as 0.08 or 0.8.
				int divide_1 = ( stateNo_1.ToString() == "6" ? 1000 : 100 );
				
				int divide_2 = ( stateNo_2.ToString() == "6" ? 1000 : 100 );
				
				// When id_1 is the larger id, each value is paired with the other row's divisor
				// and text, treating row 0 as the lower id. int.Parse throws if either id is not
				// an integer.
				if(int.Parse(id_1.ToString()) > int.Parse(id_2.ToString()))
				{
					divide_1 = ( stateNo_2.ToString() == "6" ? 1000 : 100 );
					divide_2 = ( stateNo_1.ToString() == "6" ? 1000 : 100 );
					
					_labelUpGradeOption_1.text = (resultValue_1/divide_1) + effect_2.ToString();
					_labelUpGradeOption_2.text = (resultValue_2/divide_2) + effect_1.ToString();
				}
				else
				{
					_labelUpGradeOption_1.text = (resultValue_1/divide_1) + effect_1.ToString();
					_labelUpGradeOption_2.text = (resultValue_2/divide_2) + effect_2.ToString();
				}
				
				// Child 1 of each item sprite marks the slot that was just upgraded, and a sprite
				// is drawn only for items the user holds above level 0.
				for(int i = 0; i < 3; i++)
				{
					if( i == _randNum % 3)
					{
						_equips[i].transform.GetChild(1).gameObject.SetActive(true);
					}
					else
					{
						_equips[i].transform.GetChild(1).gameObject.SetActive(false);
					}
					
					if(MonoSingleton<dataScr>.Instance.getUserDataDouble( USER_ROW.HERO_EQUIP , USER_COLUMN.VALUE , heroIndex * 3 + i + 1 ) > 0)
					{
						_equips[i].GetComponent<UISprite>().enabled = true;
					}
					else
					{
						_equips[i].GetComponent<UISprite>().enabled = false;
					}
				}
				
				// Adds one to the ADD_EQUIPMENT trophy progress read from ACHIEVE VALUE3, then
				// recomputes that hero's power and refreshes the hero grid.
				MonoSingleton<UserDataManager>.Instance.CheckTrophyCount( TROPHY_LIST.ADD_EQUIPMENT , MonoSingleton<dataScr>.Instance.getUserDataDouble( 
					USER_ROW.ACHIEVE, USER_COLUMN.VALUE3 , (int)TROPHY_LIST.ADD_EQUIPMENT) + 1);

				MonoSingleton<UserDataManager>.Instance.updateUnitPower(heroIndex, false);
				MonoSingleton<UserDataManager>.Instance.heroGrid.UpdateAllCellData ();
			} 
			else 
			{
				// Reached on a failed payment, so the open button is shown again for another try.
				_beforeOpenButton.gameObject.SetActive (true);
			}
		}, null);
	}

	/// <summary>
	/// Shows the open button again; ClicPopUpkNormalBox calls it on each open.
	/// </summary>
	public void openButtonActive(bool open = true)
	{
		_beforeOpenButton.gameObject.SetActive (true);
	}

	/// <summary>
	/// Coroutine that waits three seconds, refreshes the hero grid, and then shows the open button.
	/// </summary>
	IEnumerator setData()
	{
		yield return new WaitForSeconds (3.0f);
		MonoSingleton<UserDataManager>.Instance.heroGrid.UpdateAllCellData ();
		_beforeOpenButton.gameObject.SetActive (true);
	}

	/// <summary>
	/// Prepares the popup each time it opens, and must run before ClickOpenBox.
	/// </summary>
	public void ClicPopUpkNormalBox()
	{
		_isGacha = false;

		_beforeBoxInfo.text =Constant.Constant.GetSpace(MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.SYSTEM, 3, 35));

		_maxLvInfo.text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.STATUS , 3 , 223);
		_maxLvInfo.gameObject.SetActive (true);
		//setActive 원상복귀
		openButtonActive (true);

		// Recomputes every flag from the saved levels, so upgrades made during earlier opens are
		// counted.
		heroMaxCount = MonoSingleton<dataScr>.Instance.getGameDataTable (DATA_TABLE.HEROES).Rows.Count;

		for (int i = 0; i < heroMaxCount * 3 ; i++) 
		{
			if(MonoSingleton<dataScr>.Instance.getUserDataDouble( USER_ROW.HERO_EQUIP , USER_COLUMN.VALUE , i + 1) 
			   < MonoSingleton<dataScr>.Instance.getGameDataDouble( DATA_TABLE.EQUIPMENT , 10 , i + 1))
			{
				_isItemMaxLv[ i ] = false;
				_isGacha = true;
			}
			else
			{
				_isItemMaxLv[ i ] = true;
			}
		}





		// With too few jewels or nothing left to upgrade, the button gets the btn_s_3 pressed
		// sprite and its child 3 is shown; otherwise it gets btn_s_2 and child 3 is hidden.
		if (MonoSingleton<UserDataManager>.Instance.GetJewel () < MonoSingleton<dataScr>.Instance.getGameDataDouble (DATA_TABLE.FORMULA, 1, 53) || !_isGacha ) {
			_beforeOpenButton.pressedSprite = "btn_s_3";
			_beforeOpenButton.transform.GetChild(3).gameObject.SetActive(true);

		} else {
			_beforeOpenButton.pressedSprite = "btn_s_2";
			_beforeOpenButton.transform.GetChild(3).gameObject.SetActive(false);
		}
		
		_animator.SetTrigger ("openBox");
		
		SetBeforeBoxSpriteName ("Box_icon_01", "Money_Topaz_01");
		// The price label shows the same FORMULA entry that ClickOpenBox charges.
		_beforeOpenButton.transform.FindChild("Label").GetComponent<UILabel> ().text = MonoSingleton<dataScr>.Instance.getGameData (DATA_TABLE.FORMULA, 1, 53);
		
	}
	
	/// <summary>
	/// Every lookup is by child name under PanelBeforeBox and PanelAfterBox. If a child is renamed,
	/// FindChild returns null and the chained call throws.
	/// </summary>
	protected void SetChild()
	{
		_beforeOpenButton = transform.FindChild ("PanelBeforeBox").transform.FindChild ("OpenButton").GetComponent<UIButton> ();
		_spriteKey = transform.FindChild ("PanelBeforeBox").transform.FindChild ("OpenButton").transform.FindChild ("Sprite").GetComponent<UISprite> ();
		_spriteGetItem = transform.FindChild ("PanelAfterBox").transform.FindChild ("SpriteTakeIem").GetComponent<UISprite> ();
		_spriteGetItemBg = _spriteGetItem.gameObject.transform.GetChild (0).GetComponent<UISprite> ();
		_beforeBoxInfo = transform.FindChild ("PanelBeforeBox").transform.FindChild ("LabelInfo").GetComponent<UILabel> ();
		_maxLvInfo = transform.FindChild ("PanelBeforeBox").transform.FindChild ("Label_MaxLvInfo").GetComponent<UILabel>();
		_NeedjewelCount = transform.FindChild ("PanelBeforeBox").FindChild ("OpenButton").transform.FindChild ("Label").GetComponent<UILabel> ();
		
		_spriteTakeITem = transform.FindChild ("PanelAfterBox").transform.FindChild ("SpriteTakeIem").GetComponent<UISprite> ();
		_labelItemInfoName = transform.FindChild ("PanelAfterBox").transform.FindChild ("LabelIItemName").GetComponent<UILabel> ();
		_spriteEquipHero = transform.FindChild ("PanelAfterBox").transform.FindChild("PanelResult").transform.FindChild("SpriteEquipHero").GetComponent<UISprite> ();
		_labelLv = transform.FindChild ("PanelAfterBox").transform.FindChild("PanelResult").transform.FindChild("LabelLv").GetComponent<UILabel> ();
		_labelHeroName = transform.FindChild ("PanelAfterBox").transform.FindChild("PanelResult").transform.FindChild("LabelName").GetComponent<UILabel> ();
		_spriteWeapon = transform.FindChild ("PanelAfterBox").transform.FindChild("PanelResult").transform.FindChild("SpriteWeapon").GetComponent<UISprite> ();
		_spriteArmor = transform.FindChild ("PanelAfterBox").transform.FindChild("PanelResult").transform.FindChild("SpriteArmor").GetComponent<UISprite> ();
		_spriteAccessory = transform.FindChild ("PanelAfterBox").transform.FindChild("PanelResult").transform.FindChild("SpriteAccessory").GetComponent<UISprite> ();
		_labelUpGradeLv = transform.FindChild ("PanelAfterBox").transform.FindChild("PanelResult").transform.FindChild("LabelUpGradeLv").GetComponent<UILabel> ();
		_labelUpGradeOption_1 = transform.FindChild ("PanelAfterBox").transform.FindChild ("PanelResult").transform.FindChild ("LabelUpGradeOption_1").GetComponent<UILabel> ();
		_labelUpGradeOption_2 = transform.FindChild ("PanelAfterBox").transform.FindChild ("PanelResult").transform.FindChild ("LabelUpGradeOption_2").GetComponent<UILabel> ();
		
		// Reuses the weapon, armor and accessory objects so the loop in ClickOpenBox can index
		// them by slot number.
		_equips [0] = transform.FindChild ("PanelAfterBox").transform.FindChild ("PanelResult").transform.FindChild ("SpriteWeapon").gameObject;
		_equips [1] = transform.FindChild ("PanelAfterBox").transform.FindChild ("PanelResult").transform.FindChild ("SpriteArmor").gameObject;
		_equips [2] = transform.FindChild ("PanelAfterBox").transform.FindChild ("PanelResult").transform.FindChild ("SpriteAccessory").gameObject;
		
		
		_beforeOpenButton.transform.FindChild("Label").GetComponent<UILabel> ().text = MonoSingleton<dataScr>.Instance.getGameData (DATA_TABLE.FORMULA, 1, 53);
	}
	
	/// <summary>
	/// Only the key sprite is set; boxName is not applied.
	/// </summary>
	protected void SetBeforeBoxSpriteName(string boxName , string KeyName)
	{
		_spriteKey.spriteName = KeyName;
	}


}
