/*
 * The type of GameManager.levelButtons; nothing reads its members.
 */
[System.Serializable]
public class LevelButton
{
}
