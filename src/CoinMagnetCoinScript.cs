using UnityEngine;

/// <summary>
/// Coin magnet script for the coins that are attached to the biscuits. 
/// 
/// It displays the animation for the coins and activates and deactivates the rigidbody of the coin.
/// </summary>
public class CoinMagnetCoinScript : AbstractCoinMagnetFollower
{
    #region Exposed Unity properties

    public MeshRenderer coinMeshRenderer;

    public bool isMoving;

    /// <summary>
    /// Is called to create a delayed start of its rigidbody in order make it not fall immediatly on the ground.
    /// </summary>
    EnableRigidbodyDelayed RigidBodyDelay { get; set; }

    #endregion Exposed Unity properties

    protected override void OnAwake()
    {
        // May be null when the component is missing; every use below checks for that.
        RigidBodyDelay = GetComponent<EnableRigidbodyDelayed>();
    }

    protected override void OnUpdate()
    {
        if (isMoving)
        {
            FollowerSpawnPosition = ThisTransform.position;
        }
    }
    protected override void OnFollowTouchedLemming()
    {
        GameController.Instance.LevelController.OnMessageCoinCollected(1, this.gameObject);
        GameController.GameStatsController.ReportEvent(new GameItemHitEvent(GameItems.Coin));
    }

    public void Inactivate()
    {
        enabled = false;
        SetFollowBehaviour(CoinFollowBehaviour.NoPowerup);

        if (ThisTransform != null)
        {
            ThisTransform.parent = null;
        }
        // Stopping the velocity and making the body kinematic keeps a pooled coin from falling
        // while it is parked.
        if (RigidBodyDelay != null && RigidBodyDelay.rigidbody)
        {
            RigidBodyDelay.rigidbody.velocity = Vector3.zero;
            RigidBodyDelay.rigidbody.isKinematic = true;
        }
    }

    public void Activate()
    {
        if (RigidBodyDelay != null)
        {
            // Calling Awake again restarts the delayed physics, so a reused coin hangs in place
            // for awakeDelay seconds again before it falls.
            RigidBodyDelay.Awake();
        }

        Reset();

        coinMeshRenderer.enabled = true;

        enabled = true;
    }
}
