/*
 * Controller for the paused state; it adds nothing to its base class.
 */
using UnityEngine;

public class LevelStatePausedController : AbstractFSMStateController {
}
