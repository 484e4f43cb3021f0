/// <summary>
/// Lets a MonoBehaviour report whether it is the singleton object.
/// </summary>
interface ISingletonMonoBehaviour {
    bool isSingletonObject { get; }
}
