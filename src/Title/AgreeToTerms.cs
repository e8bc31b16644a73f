using Shared;

namespace Scenes.Title
{
    /// <summary>
    /// Whether the player has agreed to the terms; setting it saves it.
    /// </summary>
    public class AgreeToTerms : SavableSingleton<AgreeToTerms>
    {
        public bool agree_to_terms;

        public bool agreeToTerms
        {
            get { return agree_to_terms; }
            set
            {
                agree_to_terms = value;
                Save();
            }
        }
    }
}
