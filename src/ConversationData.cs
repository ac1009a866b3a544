/*
 * A ScriptableObject asset holding an ordered list of messages, each tagged with a speaking
 * character and a localization key that GetLocalizedString resolves through LanguageManager at
 * call time.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "Conversation", menuName = "Data/Conversation", order = 1)]
public class ConversationData : ScriptableObject
{
    public enum CharacterType
    {
        Mambo = 10,
        Rose = 20,
        Colonel = 30,
    }

    // Data.
    public List<ConversationMessage> messages = new List<ConversationMessage>();

    [System.Serializable]
    public class ConversationMessage
    {
        public CharacterType character;
        public string keyName;
        /// <summary>
        /// Defaults to an empty string rather than null for messages that set no value.
        /// </summary>
        public string keyFTUE = string.Empty;

        public string GetLocalizedString()
        {
            return LanguageManager.Instance.GetTextValue(this.keyName);
        }
    }
}
