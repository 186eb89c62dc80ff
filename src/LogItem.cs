/*
 * Displays one console log entry as a clickable row and shows the icon that matches the entry's
 * log type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LogItem : MonoBehaviour 
{
    [SerializeField]
    private Text _text;

    [SerializeField]
    private Transform[] _logTypes;

    private ConsoleController.LogEntry _logEntry;

    public event Action<ConsoleController.LogEntry> OnItemClick;

    public ConsoleController.LogEntry LogEntry {
        get { return _logEntry; }
    }

    //---
    public void Init(ConsoleController.LogEntry entry)
    {
        _logEntry = entry;
        _text.text = entry.Message;

        // Each LogType's integer value is used as an index into _logTypes, so the array needs an
        // entry for every LogType value. The matching icon is shown and all others are hidden.
        var types = Enum.GetValues(typeof (LogType));
        foreach (LogType it in types) 
        {            
            var logType = _logTypes[(int)it];
            logType.gameObject.SetActive( entry.Type == it );
        }
    }

    //---
    public void OnClick()
    {
        // Hands back the entry stored by Init, so Init must run before clicks.
        if (OnItemClick != null) OnItemClick(_logEntry);
    }
}
