/*
 * Keeps the player's progress in one SaveData object and writes or reads it as JSON under a single
 * file name through the Saver library.
 */
namespace galnovex
{
    using System;
    using UnityEngine;
    using SaveGameFree;

    public class UserPref
    {
        public SaveData _saveData;
        public string _fileName = "gameData";

        public SaveData Data
        {
            get { return _saveData; }
        }

        public void Init()
        {
            Saver.OnSaved += Saver_OnSaved;
            Saver.OnLoaded += Saver_OnLoaded;

            _saveData = new SaveData();

            // Initialization comes before Load so the first read already uses the JSON format.
            Saver.Initialize(FormatType.JSON);
            Load();
        }

        public void Save()
        {
            Saver.Save(_saveData, _fileName);
        }

        public void Load()
        {
            _saveData = Saver.Load<SaveData>(_fileName);
        }

        private void Saver_OnLoaded(System.Object obj)
        {
        }

        private void Saver_OnSaved(System.Object obj)
        {
        }
    }
}
