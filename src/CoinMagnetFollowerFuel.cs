using UnityEngine;

/// <summary>
/// Coin magnet script for the colliders that are used for the fuel magnet powerup in CoinPath levels. 
/// 
/// </summary>
public class CoinMagnetFollowerFuel : AbstractCoinMagnetFollower
{
    protected override void OnFollowStarted()
    {
        // Stops the idle animation so it no longer moves the collider while the follower is being
        // pulled.
        animation.Stop();
    }

    protected override void OnUpdate()
    {
        // The spawn position is updated every frame, so the follower always returns to wherever
        // the object currently is.
        FollowerSpawnPosition = ThisTransform.position;
    }

    protected override void OnFollowFinished()
    {
    }
}
