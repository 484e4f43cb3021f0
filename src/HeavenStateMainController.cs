using UnityEngine;

// Empty controller of the heaven menu's main state.
public class HeavenStateMainController : AbstractFSMStateController {
}
