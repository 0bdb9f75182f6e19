/*
 * Registers the mod's UI strings under one shared prefix and keeps the resulting tokens in static
 * fields for the UI to read. Init must run before anything reads those fields.
 */
using R2API;
using RoR2;

namespace RespawnEquipment
{
    public static class Language
    {
        private const string prefix = "JALLANOR_RESPAWNEQUIPMENT_";

        public static string interactionHeaderToken;
        public static string randomChoiceNameToken;

        public static void Init()
        {
            interactionHeaderToken = Add("INTERACTION_HEADER", "Select your Replacement.");
            randomChoiceNameToken = Add("RANDOM_CHOICE_NAME", "Random");
        }

        public static string Add(string token, string text)
        {
            // For example, INTERACTION_HEADER becomes
            // JALLANOR_RESPAWNEQUIPMENT_INTERACTION_HEADER, and that full token is what Add
            // returns.
            var newToken = prefix + token;
            LanguageAPI.Add(newToken, text);
            return newToken;
        }
    }
}
