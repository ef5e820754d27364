  /*
   * Drives the panel that sells auto quests 1 to 12 for gold. InitializeAutoQuest finds the first
   * locked quest through BasicCalculator and shows its icon, name and cost. It keeps that quest's
   * id and cost in fields, which CheckForLackOFCost and PurchaseAutoQuest then read. A purchase
   * spends the gold, enables the quest and reinitializes, so the panel moves on to the next quest.
   */
  using UnityEngine;
  using System.Collections.Generic;
  using System.Collections;

  public class HBAutoQuestManager : MonoSingleton<HBAutoQuestManager>
  {
      public UISprite questIcon;
      public UISprite rewardIcon;
      public UILabel labelTitle;
      public UILabel labelQuestName;
      public UILabel labelRewardValue;
      public GameObject[] button;
      public GameObject[] enableObj;
      public GameObject diableObj;
      public QuestInfo questInfo;
      int autoQuestID;
      double autoQuestUnlockCost;
      int questLv;

      // Use this for initialization
      void Start()
      {
          InitializeAutoQuest();
      }

      // Update is called once per frame
      void Update()
      {

      }

      /// <summary>
      /// Passing true hides every enableObj and shows diableObj, and false does the reverse; either
      /// way the quest info data is reset.
      /// </summary>
      private void EnableQuestInfo(bool isEnable)
      {
          foreach (GameObject o in enableObj)
          {
              o.SetActive(!isEnable);
          }
          diableObj.SetActive(isEnable);

          questInfo.ResetQuestInfoData();
      }

      public void InitializeAutoQuest()
      {
          EnableQuestInfo(false);
          int isEnable = 0;

          // For each quest: locked at level 0 shows diableObj and stops; locked with a level fills
          // in the panel and stops; enabled and twelfth means every quest is bought, so diableObj
          // is shown; any other enabled quest is skipped.
          for (int i = 0; i < 12; i++)
          {
              autoQuestID = i + 1;
              isEnable = MonoSingleton<BasicCalculator>.Instance.GetEnabledAutoQuest(i + 1);
              questLv = MonoSingleton<BasicCalculator>.Instance.GetCurrentQuestLV(i + 1);
              if (isEnable == 0 && questLv == 0)
              {
                  EnableQuestInfo(true);
                  break;
              }
              else if (isEnable == 0 && questLv != 0)
              {
                  EnableQuestInfo(false);
                  questIcon.spriteName = MonoSingleton<BasicCalculator>.Instance.GetQuestIcon(autoQuestID);
                  labelTitle.text = MonoSingleton<dataScr>.Instance.getLanguageGameData(DATA_TABLE.STATUS, 3, 205);
                  labelQuestName.text = MonoSingleton<BasicCalculator>.Instance.GetQuestName(autoQuestID);

                  rewardIcon.spriteName = MonoSingleton<BasicCalculator>.Instance.GetAutoQuestCostType(autoQuestID);
                  autoQuestUnlockCost = MonoSingleton<BasicCalculator>.Instance.GetAutoQuestCost(autoQuestID);
                  labelRewardValue.text = Constant.Constant.GetTextUnit(autoQuestUnlockCost);
                  break;
              }
              else if (isEnable == 1 && autoQuestID == 12)
              {
                  EnableQuestInfo(true);
                  break;
              }
          }

          // In the branches that show diableObj, the cost is not set during this call, so the
          // check uses whatever value the field already holds.
          CheckForLackOFCost();
      }

      /// <summary>
      /// Example: a cost of 500 with 300 gold turns off button[0]'s collider and shows button[2];
      /// with 500 gold or more the collider is on and button[2] is hidden.
      /// </summary>
      public void CheckForLackOFCost()
      {
          double myGold = MonoSingleton<UserDataManager>.Instance.GetGold();
          if (autoQuestUnlockCost > myGold)
          {
              button[0].GetComponent<BoxCollider>().enabled = false;
              button[1].SetActive(true);
              button[2].SetActive(true);
          }
          else
          {
              button[0].GetComponent<BoxCollider>().enabled = true;
              button[1].SetActive(true);
              button[2].SetActive(false);
          }
      }

      /// <summary>
      /// Gold is read again at purchase time. EnableAutoQuest must run before InitializeAutoQuest,
      /// so that the scan skips the quest just bought.
      /// </summary>
      public void PurchaseAutoQuest()
      {
          double myGold = MonoSingleton<UserDataManager>.Instance.GetGold();
          if (autoQuestUnlockCost > myGold)
          {
              this.CheckForLackOFCost();
          }
          else
          {

              MonoSingleton<UserDataManager>.Instance.useGold(autoQuestUnlockCost);
              MonoSingleton<BasicCalculator>.Instance.EnableAutoQuest(autoQuestID);
              InitializeAutoQuest();
          }

      }

      /// <summary>
      /// Disables button[0]'s collider and swaps button[1] for button[2] for half a second, then
      /// restores both.
      /// </summary>
      IEnumerator LackOfCost()
      {
          button[0].GetComponent<BoxCollider>().enabled = false;
          button[1].SetActive(false);
          button[2].SetActive(true);
          yield return new WaitForSeconds(0.5f);
          button[0].GetComponent<BoxCollider>().enabled = true;
          button[1].SetActive(true);
          button[2].SetActive(false);
      }
  }
