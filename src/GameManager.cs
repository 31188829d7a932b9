using UnityEngine;

/// <summary>
/// A plain class with lazy creation. It is not tied to a scene, so the selections persist across
/// scene loads.
/// </summary>
public class GameManager
{
    
    private static GameManager instance;

    private GameManager()
    {
    }

    public static GameManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Starts at 6 and is read by Screen3 as a 1-based index.
    /// </summary>
    public int ItemColorSelect = 6;
    public int ItemTypeSelection = 2;
}
