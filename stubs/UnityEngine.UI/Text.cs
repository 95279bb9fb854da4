// Stand-in for UnityEngine.UI.Text (Unity is not rebuilt here): a change prints a line as a screen would show it.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string value = string.Empty;

        public string text
        {
            get
            {
                return value;
            }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    System.Console.WriteLine("[text] " + name + ": " + value.Replace("\r\n", " "));
                }
            }
        }
    }
}
