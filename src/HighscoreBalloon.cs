/*
 * Balloon marker that carries a landing-marker sprite and a player-name label, both filled in by
 * its manager; StartDestruction passes its game object straight to ObjectPoolController.Destroy.
 */
using UnityEngine;

public class HighscoreBalloon : MonoBehaviourCachedComponents {

    public float destructionDelay = 0.1f;
    public float movingSpeed = 10f;

    public GameObject goBlueBalloon;
    public UISprite spriteLandingMarker;
    public UILabel labelPlayerName;

    public bool AlignedToTerrain { get; private set; }

    private bool MovingUp { get; set; }

    private float finalHeight;

    public void StartDestruction () {

        ObjectPoolController.Destroy(this.gameObject);

    }
}
