/*
 * Keeps the number of continue tokens in PlayerPrefs and mirrors it in a UI Text label. Instance
 * methods update the in-memory count, the stored value and the label together. The static
 * AddContinueTokenStatic changes only the stored value, so Refresh must run afterwards to reload
 * the count and the label.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ContinueManager
{
    #region "Statics"

    private const string CONTINUE_TOKENS_KEY = "CONTINUE_TOKENS";

    #endregion

    public Text continueText;

    private int continueTokens;

    public void Initialize()
    {
        Refresh();
    }

    public void AddContinueToken()
    {
        SetContinueTokens(continueTokens + 1);
    }

    public void RemoveContinueToken()
    {
        SetContinueTokens(continueTokens - 1);
    }

    public int Tokens
    {
        get
        {
            return continueTokens;
        }
    }

    private void SetContinueTokens(int tokens)
    {
        continueTokens = tokens;
        PlayerPrefs.SetInt(CONTINUE_TOKENS_KEY, tokens);
        RefreshContinueText();
    }

    private void RefreshContinueText()
    {
        if (continueText != null)
        {
            continueText.text = "Continue (" + continueTokens + ")";
        }

    }

    public static void AddContinueTokenStatic()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first stored token makes the
        // count 1.
        var tokens = PlayerPrefs.GetInt(CONTINUE_TOKENS_KEY);
        tokens++;
        PlayerPrefs.SetInt(CONTINUE_TOKENS_KEY, tokens);
    }

    internal void Refresh()
    {
        continueTokens = PlayerPrefs.GetInt(CONTINUE_TOKENS_KEY);
        RefreshContinueText();
    }
}
