/*
 * Keeps a scene-surviving instance in the static Instance, assigned in Awake, and turns text into
 * a string of random integers interleaved with the original characters.
 */
using System;
using UnityEngine;

public class EncryptionHelper : MonoBehaviour
{
    public static EncryptionHelper Instance;

    int randomSeed = 1212;

    #region Unity lifecycle methods

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        Instance = this;
    }

    #endregion

    #region Public methods

    public string Encrypt(string text)
    {
        // Reseeding with the fixed seed on each call makes equal input give equal output.
        System.Random random = new System.Random(randomSeed);

        string returnString = string.Empty;
        foreach (char character in text)
        {
            returnString += random.Next(-12000, 12000) + character.ToString();
        }

        return returnString;
    }

    #endregion
}
