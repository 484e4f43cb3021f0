/*
 * Keeps one lazily created console that stores messages with their severity and, while enabled,
 * draws them in a scroll area from OnGUI. AddLine appends to the shared list, and SetEnabled or
 * ToggleEnabled switches drawing on and jumps to the newest lines. OnGUI has to be called from a
 * Unity GUI callback for anything to appear.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class OnScreenConsole
{
    private static OnScreenConsole instance = null;
    public bool Enabled { get { return enabled; } }
    public static OnScreenConsole Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new OnScreenConsole();
            }
            return instance;
        }
    }

    private bool enabled = false;
    private GUIStyle textStyle = new GUIStyle();
    private Vector2 scrollViewVector = Vector2.zero;
    private List<KeyValuePair<object, Logger.MessageType>> consoleTextLines = new List<KeyValuePair<object, Logger.MessageType>>();

    private OnScreenConsole()
    {
        AddLine("Console started...", Logger.MessageType.Info);
    }

    public void ToggleEnabled()
    {
        SetEnabled(!enabled);
    }

    public void SetEnabled(bool flag)
    {
        enabled = flag;
        if (enabled)
        {
            // A y offset of float.MaxValue is clamped by the scroll view to its end, so the latest
            // messages are visible when the console opens.
            scrollViewVector = new Vector2(0, float.MaxValue);
        }
    }

    public void OnGUI()
    {
        if (!enabled)
            return;
        
        // Covers the whole width but leaves the bottom 30 pixels of the screen uncovered.
        Rect labelRect = new Rect(0, 0, Screen.width, Screen.height - 30);
        GUI.Box(labelRect, string.Empty);
        GUI.Box(labelRect, string.Empty);
        GUI.Box(labelRect, string.Empty);
        
        GUILayout.BeginArea(labelRect);
        scrollViewVector = GUILayout.BeginScrollView(scrollViewVector);
        GUILayout.BeginVertical();
        
        for (int i = 0; i < consoleTextLines.Count; ++i)
        {
            KeyValuePair<object, Logger.MessageType> currMessage = consoleTextLines[i];
            // Even rows are dimmed by 0.35 to stripe the list: an Info line is white on row 1 but
            // (0.65, 0.65, 0.65) on row 0.
            float colorShade = 0;
            if (i % 2 == 0)
                colorShade = 0.35f;
            
            // textStyle is shared, so a type not listed here keeps the previous line's color.
            switch (currMessage.Value)
            {
            case Logger.MessageType.Info:
                textStyle.normal.textColor = new Color(1 - colorShade, 1 - colorShade, 1 - colorShade);
                break;
            case Logger.MessageType.Warning:
                textStyle.normal.textColor = new Color(1 - colorShade, 1 - colorShade, 0.3f - colorShade);
                break;
            case Logger.MessageType.Error:
                textStyle.normal.textColor = new Color(1 - colorShade, 0.3f - colorShade, 0.3f - colorShade);
                break;
            case Logger.MessageType.Fatal:
                textStyle.normal.textColor = new Color(1 - colorShade, 0, 0);
                break;
            }
            
            // The returned text is discarded, so edits never change the stored message.
            GUILayout.TextField(currMessage.Key.ToString(), textStyle);
        }
        
        GUILayout.EndVertical();
        GUILayout.EndScrollView();
        GUILayout.EndArea();
    }
    
    public void AddLine(object message, Logger.MessageType type)
    {
        // The message is kept as an object and converted with ToString on every draw, so its
        // current state is what gets shown.
        consoleTextLines.Add (new KeyValuePair<object, Logger.MessageType>(message, type));
    }
}
