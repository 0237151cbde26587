// Stands in for the blur image effect of the engine's standard assets: GameManager only finds it and
// turns it on and off; nothing is drawn here.
[System.Serializable]
public class BlurEffect : UnityEngine.MonoBehaviour
{
}
