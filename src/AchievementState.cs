/// <summary>
/// Holds a named counter whose AddToAmount adds to it and writes the new total to PlayerPrefs under
/// "Achievements-" plus the name; the constructor and Name setter never save.
/// </summary>
public class AchievementState
{
    private string _name;
    private int _amount;

    public AchievementState(string name, int amount)
    {
        _name = name;
        _amount = amount;
    }

    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    public int amount
    {
        get
        {
            return _amount;
        }
    }

    public void AddToAmount(int amount)
    {
        _amount += amount;

        UnityEngine.PlayerPrefs.SetInt("Achievements-" + _name, _amount);
    }
}
