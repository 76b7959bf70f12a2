/*
 * Stores one achievement's name, target amount, completion flag and optional sprite name, with the
 * flag as the only value that can change after construction. AchievementHolder keeps whatever
 * array it is given.
 */
using UnityEngine;

public class Achievement {

    public class AchievementHolder {

        public Achievement[] Achievements;

        public AchievementHolder(Achievement[] achievements ) {
            Achievements = achievements;
        }
    }

    private string _name;
    private int _amount;
    private bool _completed;
    private string _spriteName;

    public Achievement(string name, int amount, bool completed, string spriteName = "") {
        _name = name;
        _amount = amount;
        _completed = completed;
        _spriteName = spriteName;
    }

    public string name {
        get { return _name; }
    }

    public int amount {
        get { return _amount; }
    }

    public bool Completed {
        get { return _completed; }
        set { _completed = value; }
    }

    public string spriteName {
        get { return _spriteName; }
    }
}
