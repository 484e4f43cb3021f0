/*
 * Runs a reward box that opens after three punches and grants a random reward. Reset, called from
 * Awake, draws the reward type and amount from static probability lists, maps consumable item ids
 * to their display objects and hides every reward visual. PunchBox counts hits, and on the third
 * one it calls OnMessageBoxOpened, which credits coins or consumables through GameController and
 * reports the reward event. UpdateProbabilityTablesFromServer can replace the lists at runtime,
 * which changes every later Reset.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class NGUIRewardBox : MonoBehaviour {

    public enum RewardTypeEnum {
        Coins,
        Consumables
    }

    private static readonly Logger log = new Logger(typeof(NGUIRewardBox));
    public ParticleSystem hitParticleFX;
    public GameObject boxClosedSprite;
    public GameObject buttonHitAndArrow;

    public ParticleSystem revealParticleFX;
    public Animation fallAnimation;
    public Animation hitShakeAnimation;
    public GameObject rewardShield;
    public GameObject rewardBoost;
    public GameObject rewardCoinMagnet;
    public GameObject rewardCoins;
    public UILabel labelAmountConsumables;
    public UILabel labelAmountCoins;

    private Dictionary<string, GameObject> ConsumableIdToGOMap { get; set; }
    private AbstractToyBoxItemConsumable Consumable { get; set; }
    private RewardTypeEnum RewardType { get; set; }
    private int ConsumableCount { get; set; }
    private int CoinsCount { get; set; }
    private const int numPunchesTilOpen = 3;
    private int NumPunches { get; set; }
    public bool IsBoxOpen { get; set; }

    /// <summary>
    /// Each list is a weighted table where every entry is equally likely, so a value's chance is
    /// how often it appears divided by the list length; the single 5 here comes up once in that
    /// many draws.
    /// </summary>
    private static List<int> consumableAmountsProbability = new List<int> { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 5 };
    /// <summary>
    /// Same scheme: 1500 appears once while 100 appears many times, so the middle amounts are far
    /// more common than the largest.
    /// </summary>
    private static List<int> coinAmountsProbability = new List<int> { 25, 25, 75, 75, 75, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 125, 125, 150, 150, 150, 150, 150, 150, 150, 150, 150, 150, 175, 175, 175, 1000, 1000, 1000, 1000, 1000, 1000, 1500 };
    /// <summary>
    /// One Consumables entry out of five gives consumables a 1 in 5 chance and coins 4 in 5.
    /// </summary>
    private static List<RewardTypeEnum> rewardTypesProbability = new List<RewardTypeEnum> { RewardTypeEnum.Consumables, RewardTypeEnum.Coins, RewardTypeEnum.Coins, RewardTypeEnum.Coins, RewardTypeEnum.Coins }; // RewardTypeEnum.Consumables percent rate


    public void Awake() {
        Reset();
    }


    public void Reset() {
        RewardType = GetRandomRewardType();
        NumPunches = 0;
        IsBoxOpen = false;

        // The map is rebuilt on each Reset from the item list that the current ToyBoxManager
        // returns.
        ConsumableIdToGOMap = new Dictionary<string, GameObject>();
        boxClosedSprite.SetActive(true);
        EnableHitButton(false);
        fallAnimation.Play();

        labelAmountCoins.gameObject.SetActive(RewardType == RewardTypeEnum.Coins);
        labelAmountConsumables.gameObject.SetActive(RewardType == RewardTypeEnum.Consumables);
        
        revealParticleFX.Stop();
        hitShakeAnimation.Stop();

        if (GameController.Instance != null && GameController.Instance.ToyBoxManager != null) {
            List<AbstractToyBoxItem> list = GameController.Instance.ToyBoxManager.GetAllItemsForCategory<AbstractToyBoxItem>(ToyBoxCategory.Consumables);
            list.ForEach(item => {
                AbstractToyBoxItemConsumable consumable = item as AbstractToyBoxItemConsumable;
                // Only forward boost, coin magnet and shield items are mapped; any other
                // consumable type has no visual when won.
                if (consumable is ToyBoxItemForwardBoost) {
                    ConsumableIdToGOMap.Add(consumable.identifier, rewardBoost);
                } else if (consumable is ToyBoxItemCoinMagnet) {
                    ConsumableIdToGOMap.Add(consumable.identifier, rewardCoinMagnet);
                } else if (consumable is ToyBoxItemShield) {
                    ConsumableIdToGOMap.Add(consumable.identifier, rewardShield);
                }
            });
        }

        if (RewardType == RewardTypeEnum.Consumables) {
            // The item and the count are both drawn now, so the label shows the amount before the
            // box is opened.
            Consumable = GameController.Instance.ToyBoxManager.GetRandomConsumable();
            ConsumableCount = GetRandomConsumableAmount();
            labelAmountConsumables.text = "x" + ConsumableCount;
        }
        else {
            CoinsCount = GetRandomCoinsAmount();
            labelAmountCoins.text = CoinsCount.ToString();
        }

        // Hides every mapped consumable visual and the coins visual, so only the one shown when
        // the box opens appears.
        foreach (GameObject go in ConsumableIdToGOMap.Values) {
            go.SetActive(false);
        }

        rewardCoins.SetActive(false);
    }


    public void EnableHitButton(bool flag) {
        buttonHitAndArrow.SetActive(flag);
    }


    /// <summary>
    /// Punches one and two return false, and the third opens the box and returns true. Later
    /// punches still shake the box and play the sound, and keep returning true, but do not open it
    /// again.
    /// </summary>
    public bool PunchBox() {
        NumPunches++;
        PlayPunchParticleFX();
        hitShakeAnimation.Play();

        AudioController.Play("level_picked_up_crate");

        // NumPunches equals numPunchesTilOpen only once per Reset, so the reward is granted once
        // per Reset.
        if (NumPunches == numPunchesTilOpen && !IsBoxOpen) {
            OnMessageBoxOpened();
            IsBoxOpen = true;
        }

        return IsBoxOpen;
    }


    private void OnMessageBoxOpened() {
        AudioController.Play("sound_reward_box");
        boxClosedSprite.SetActive(false);

        if (RewardType == RewardTypeEnum.Consumables) {
            if (Consumable != null) {
                log.InfoJG("Consumed item '" + Consumable.identifier + "'");
                GameController.Instance.ToyBoxManager.AddAmountToConsumableItem(Consumable.identifier, ConsumableCount);
                GameController.Instance.GameStatsController.ReportEvent(new RewardBoxEventConsumable(Consumable.identifier, ConsumableCount));
                // An item with no mapped visual is still granted; only the visual is skipped.
                if (ConsumableIdToGOMap.ContainsKey(Consumable.identifier)) {
                    ConsumableIdToGOMap[Consumable.identifier].SetActive(true);
                }
                revealParticleFX.Play();
            } else {
                log.Error(Logger.User.Fendario, "Consumable == null");
            }
        }
        else if (RewardType == RewardTypeEnum.Coins) {
            log.InfoJG("Consumed item '" + CoinsCount + " coins'");
            GameController.Instance.BankAccount.Collect(ToyBoxCurrency.Coins, CoinsCount);
            GameController.Instance.GameStatsController.ReportEvent(new RewardBoxEventCoins(CoinsCount));
            rewardCoins.SetActive(true);
            revealParticleFX.Play();
        }
    }


    private void PlayPunchParticleFX() {
        // Once the box is open, punches no longer show hit particles.
        if (!IsBoxOpen) {
            //Fallback default
            hitParticleFX.Play();
        }
    }
    
    
    public static int GetRandomConsumableAmount() {
        // Random.Range with int arguments excludes the maximum, so the index is valid for any
        // non-empty list; the fallback is reached only for an empty list, where Range(0, 0)
        // returns 0.
        int index = Random.Range(0, consumableAmountsProbability.Count);
        if (index < consumableAmountsProbability.Count) {
            return consumableAmountsProbability[index];
        } else {
            log.Error(Logger.User.Fendario, "GetRandomConsumableAmount() - Index computation error. Returning 1 as safe fallback.");
            return 1;
        }
    }


    public static int GetRandomCoinsAmount() {
        // Same rule; an empty coin table yields 100.
        int index = Random.Range(0, coinAmountsProbability.Count);
        if (index < coinAmountsProbability.Count) {
            return coinAmountsProbability[index];
        } else {
            log.Error(Logger.User.Fendario, "GetRandomCoinsAmount() - Index computation error. Returning 100 as safe fallback.");
            return 100;
        }
    }


    public static RewardTypeEnum GetRandomRewardType() {
        // Same rule; an empty type table yields Consumables.
        int index = Random.Range(0, rewardTypesProbability.Count);
        if (index < rewardTypesProbability.Count) {
            return rewardTypesProbability[index];
        }
        log.Error(Logger.User.Fendario, "GetIsCoinsReward() - Index computation error. Returning 'RewardTypeEnum.Consumables' as safe fallback.");
        return RewardTypeEnum.Consumables;
    }


    public static void UpdateProbabilityTablesFromServer(WSResponseRewardProbabilities responseRewardProbabilities) {
        log.InfoJG("UpdateProbabilityTablesFromServer()");
        if (responseRewardProbabilities != null) {
            // The response lists are used as they are, with no check on their contents; an empty
            // list makes the draw methods return their fallbacks.
            consumableAmountsProbability = responseRewardProbabilities.ConsumableAmountsProbability;
            coinAmountsProbability = responseRewardProbabilities.CoinAmountsProbability;
            
            // Reward types arrive as strings and are parsed by enum name. If any entry fails to
            // parse, or the list is missing, the whole previous table is restored, so a
            // half-filled list is never kept.
            List<RewardTypeEnum> rewardTypeBackup = new List<RewardTypeEnum>(rewardTypesProbability);
            rewardTypesProbability = new List<RewardTypeEnum>();
            try {
                foreach (string rewardTypeString in responseRewardProbabilities.RewardTypesProbability) {
                    RewardTypeEnum rewardType = (RewardTypeEnum)Enum.Parse(typeof(RewardTypeEnum), rewardTypeString);
                    rewardTypesProbability.Add(rewardType);
                }   
            } catch (Exception e) {
                log.Error(Logger.User.Fendario, "Caught exception while trying to parse rewardTypesProbability list. Exception: " + e);
                rewardTypesProbability = rewardTypeBackup;
            }
            
            // The three loops only build comma-separated strings of the new tables for the log.
            string debugString = string.Empty;
            consumableAmountsProbability.ForEach((item) => {
                debugString += item + ", ";
            });
            log.InfoJG("debugStringA2 = " + debugString);

            debugString = string.Empty;
            coinAmountsProbability.ForEach((item) => {
                debugString += item + ", ";
            });
            log.InfoJG("debugStringB2 = " + debugString);

            debugString = string.Empty;
            rewardTypesProbability.ForEach((item) => {
                debugString += item + ", ";
            });
            log.InfoJG("debugStringC2 = " + debugString);
        } else { 
            log.Error(Logger.User.Fendario, "responseRewardProbabilities == null");
        }
    }
}
