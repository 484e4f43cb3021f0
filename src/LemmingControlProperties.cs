// Element of RocketSimpleController.controlProperties, a list nothing reads.
[System.Serializable]
public class LemmingControlProperties
{
}
