/*
 * Lazily created single instance that holds a user name; getEMail returns that field, which the
 * constructor sets to null.
 */
using System;
using UnityEngine;

public class PlayerSession {

    private String Username;
    private bool initialized;
    private PlayerSession()
    {
        initialized = false;
        Username = null;
    }

    private static PlayerSession instance = null;
    public static PlayerSession getInstance()
    {
        if (instance == null)
        {
            instance = new PlayerSession();
        }
        return instance;
    }

    public String getEMail()
    {
        ensureInit();
        return Username;
    }

    /// <summary>
    /// Only sets the flag; repeated calls do nothing more.
    /// </summary>
    public void ensureInit()
    {
        if (!initialized)
        {
            initialized = true;
        }
    }
}
