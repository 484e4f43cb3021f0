using UnityEngine;

// Empty controller of the heaven menu's details state.
public class HeavenStateDetailsController : AbstractFSMStateController {
}
