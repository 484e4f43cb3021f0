/*
 * Scrolls background layers at their own speeds relative to a reference transform. Initialize
 * rebuilds each layer's root and lays its parts side by side. UpdateMove shifts each layer root by
 * a share of the reference's movement since the last call. UpdateReposition moves the leftmost
 * part of a layer to the right end once it has passed out of the camera's view. Layer 0 also
 * serves the highscore balloons through FirstLayer and HighscoreBalloonLayerSpeed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ParallaxBackground {

    protected readonly Logger log = new Logger(typeof(ParallaxBackground));

    public ParallaxBackground (List<ParallaxLayer> layers) {
        Layers = layers;
    }

    private List<ParallaxLayer> Layers { get; set; }

    public Transform ReferenceTransform { get; set; }

    private Camera ReferenceCamera { get; set; }
    private float CamFovXHalfTan { get; set; }

    private GameObject parallaxRoot { get; set; }
    public Vector3 LastReferencePosition { get; set; }

    /// <summary>
    /// Returns null and logs an error when there are no layers, so callers must check for null.
    /// </summary>
    public ParallaxLayer FirstLayer {
        get {
            if (Layers != null && Layers.Count > 0) {
                return Layers[0];
            } else {
                log.Error(Logger.User.Welvetro, "First layer not found");
                return null;
            }
        }
    }

    public float HighscoreBalloonLayerSpeed {
        get {
            if (Layers != null && Layers.Count > 0) {
                return Layers[0].movingSpeed;
            } else {
                log.Error(Logger.User.Welvetro, "First layer not found");
                return 0f;
            }
        }
    }

    /// <summary>
    /// Destroys any previous layer roots, clears the part lists and builds the layers again under
    /// one shared parallax_root. Example: startPoint.x 0, partLength 10 and three parts give parts
    /// at x 0, 10 and 20, with Last set to the part at 20. RunningPartNumber is not reset, so it
    /// keeps counting across calls.
    /// </summary>
    public void Initialize (Transform referenceTransform, Camera referenceCamera) {

        if (Layers.Count == 0) {
            log.Warn(Logger.User.Welvetro, "No layers defined for parallax scrolling");
            Layers = new List<ParallaxLayer>();
            return;
        }

        ReferenceTransform = referenceTransform;
        ReferenceCamera = referenceCamera;
        // Storing the current position makes the first UpdateMove shift zero.
        LastReferencePosition = ReferenceTransform.position;

        float fov = CameraController.GetHorizontalFovRadFromCamera (referenceCamera);
        // Half the visible width at a distance d is d times this tangent, which UpdateReposition
        // uses.
        CamFovXHalfTan = Mathf.Tan(fov * 0.5f);

        Layers.ForEach(layer => {
            UnityEngine.Object.Destroy(layer.Root);

            if (layer.Current != null) {
                layer.Current.Clear();
            } else {
                layer.Current = new List<GameObject>();
            }
        });

        // The root is created once and reused by later Initialize calls.
        if (parallaxRoot == null) {
            parallaxRoot = new GameObject("parallax_root");
        }

        Layers.ForEach(layer => {
            if (layer.prefab != null) {
                layer.Root = new GameObject(layer.name);
                layer.Root.transform.parent = parallaxRoot.transform;

                for (int i = 0; i < layer.nrPartsVisible; i++) {
                    GameObject partInstance = UnityEngine.Object.Instantiate(layer.prefab) as GameObject;
                    partInstance.name = "part_" + i;
                    Vector3 pos = layer.startPoint;
                    pos.x = pos.x + (layer.partLength * i);
                    partInstance.transform.parent = layer.Root.transform;
                    partInstance.transform.position = pos;
                    layer.Current.Add(partInstance);
                    layer.RunningPartNumber = layer.RunningPartNumber + 1;
                    layer.Last = partInstance.transform;
                }
            } else {
                log.Warn(Logger.User.Welvetro, "No prefab set on layer " + layer.name);
            }

        });
    }

    /// <summary>
    /// Each layer root moves by the reference's x change times movingSpeed; y moves the opposite
    /// way. Example: a 2-unit x move at speed 0.5 shifts the layer by 1, and a 1-unit rise shifts a
    /// moveY layer by −0.5.
    /// </summary>
    public void UpdateMove () {

        if (ReferenceTransform == null) {
            return;
        }

        float diffX = ReferenceTransform.position.x - LastReferencePosition.x;

        Layers.ForEach(layer => {
            Transform t = layer.RootTransform;
            // A layer without a prefab has no parts to move.
            if (t == null) {
                return;
            }

            float speedY = 0f;
            float speedX = diffX * layer.movingSpeed;
            if (layer.moveY) {
                float diffY = ReferenceTransform.position.y - LastReferencePosition.y;
                speedY = diffY * -layer.movingSpeed;
            }
            t.Translate(speedX, speedY, 0f);

        });

        // Updated after all layers have moved, so the next call measures only the new movement.
        LastReferencePosition = ReferenceTransform.position;
    }

    /// <summary>
    /// Recycles at most one part per layer per call, and only while the character's rigidbody has x
    /// velocity. Example: a layer 30 units away in z with a half-tangent of 0.577 sees ±17.3; with
    /// the reference at x 100 the required minimum is 82.7. A leftmost part centred at 70 with
    /// partLength 10 gives 65 + 11 = 76, which is below 82.7, so that part moves to Last.x + 10.
    /// </summary>
    public void UpdateReposition () {

		if (ReferenceTransform == null) {
            log.Warn(Logger.User.Welvetro, "Not repositioning parallax layers, ReferenceTransform is null");
			return;
		}

        LevelController levelController = GameController.Instance.LevelController;

        Rigidbody rbody = null;
        if (levelController != null && levelController.GameCharacter != null && levelController.GameCharacter.RBody != null) {
            rbody = levelController.GameCharacter.RBody;
        }

        if (rbody != null) {

            // only update parallax layers if the player moved horizontally
            if (Mathf.Abs(levelController.GameCharacter.RBody.velocity.x) > 0.01f) {
                Layers.ForEach(layer => {

                    float distanceOfParallaxLayer = Mathf.Abs(ReferenceTransform.position.z - layer.PosZ);
                    float lookingWidthAtCameraFloat = distanceOfParallaxLayer * CamFovXHalfTan;

                    float posXRequiredMin = ReferenceTransform.position.x - lookingWidthAtCameraFloat;

                    float posX = layer.PosXMin + layer.partLength * 1.1f;

                    // For a layer with no parts PosXMin is float.MaxValue, so this test fails and
                    // Current[0] is never read.
                    if (posX < posXRequiredMin) {

                        // Parts are added in ascending x and recycled parts go to the end, so
                        // Current[0] is the leftmost part.
                        GameObject go = layer.Current[0];
                        layer.Current.RemoveAt(0);
                        Vector3 newPos = go.transform.position;
                        newPos.x = layer.Last.position.x + layer.partLength;
                        go.transform.position = newPos;
                        layer.Current.Add(go);
                        layer.Last = go.transform;
                        layer.RunningPartNumber = layer.RunningPartNumber + 1;
                    }
                });
            }
        }

    }


}
/// <summary>
/// Per-layer settings: name, part size and count, start point, prefab, speed and whether y moves.
/// The parallax code keeps its runtime state here too: the root, the part list, the last part and
/// the part count.
/// </summary>
[Serializable]
public class ParallaxLayer {

    public string name;
    public float partLength;
    public int nrPartsVisible;
    public Vector3 startPoint;
    public GameObject prefab;
    public float movingSpeed;
    public bool moveY = true;

    private GameObject root;

    public GameObject Root {
        get {
            return root;
        }
        // Setting Root also caches its transform in RootTransform.
        set {
            root = value;
            RootTransform = root.transform;
        }
    }

    public List<GameObject> Current { get; set; }
    public Transform Last { get; set; }
    public int RunningPartNumber { get; set; }

    public Transform RootTransform { get; private set; }

    /// <summary>
    /// Returns the left edge of the leftmost part, taking parts as centred on their positions, or
    /// float.MaxValue when there are no parts.
    /// </summary>
    public float PosXMin {
        get {
            float min = float.MaxValue;

            if (Current != null && Current.Count > 0) {
                foreach(var child in Current) {
                    var x = child.transform.position.x - (partLength * 0.5f);
                    if (x < min) {
                        min = x;
                    }
                }
            }

            return min;
        }
    }

    /// <summary>
    /// Uses the first part's z as the layer depth, or 0 when the layer has no parts.
    /// </summary>
    public float PosZ {
        get {
            float z = 0f;

            if (Current != null && Current.Count > 0) {
                z = Current[0].transform.position.z;
            }

            return z;
        }
    }
}
