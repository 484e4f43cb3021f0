/*
 * A bubble that follows the lemming under the coin magnet and, on contact, plays a sound and
 * reports a bubble hit. If it carries a coin, the coin is counted as collected and reported too.
 * Each Activate rolls again for the coin.
 */
using UnityEngine;

public class CoinMagnetBubbleScript : AbstractCoinMagnetFollower
{
    public MeshRenderer coinMeshRenderer;
    /// <summary>
    /// Is set to true during moving platform behaviour makes bubble follow the spawn position of its platform.
    /// </summary>
    public bool isMoving;

    public bool HasCoin { get; set; }

    public const float coinSpawnProbability = 0.3f;

    protected override void OnUpdate()
    {
        // On a moving platform, the follower's spawn position is refreshed to the bubble's current
        // position every update.
        if (isMoving)
        {
            FollowerSpawnPosition = ThisTransform.position;
        }
    }

    protected override void OnFollowTouchedLemming()
    {
        AudioController.Play("level_picked_up_bubble");
        GameController.GameStatsController.ReportEvent(new GameItemHitEvent(GameItems.CoinBubble));
        if (HasCoin)
        {
            GameController.Instance.LevelController.OnMessageCoinCollected(1, gameObject);
            GameController.GameStatsController.ReportEvent(new GameItemHitEvent(GameItems.Coin));
        }
    }

    protected override void OnFollowFinished()
    {
    }

    public void Inactivate()
    {
        enabled = false;

        SetFollowBehaviour(CoinFollowBehaviour.NoPowerup);

        if (ThisTransform != null)
        {
            ThisTransform.parent = null;
        }
    }

    public void Activate()
    {
        Reset();

        EvaluateCoinProbability();

        enabled = true;
    }

    void EvaluateCoinProbability()
    {
        // With coinSpawnProbability 0.3, a roll of 0.25 gives a coin and 0.31 does not. The coin
        // mesh is shown only when a coin is carried.
        if (Random.Range(0.0f, 1.0f) <= coinSpawnProbability)
        {
            HasCoin = true;
        }
        else
        {
            HasCoin = false;
        }

        coinMeshRenderer.enabled = HasCoin;
    }
}
