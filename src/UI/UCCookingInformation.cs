/*
 * Groups the four text components a cooking information panel uses for name, grade, description
 * and story. Each setter checks its own reference for null, and Setup takes a buff count.
 */
namespace ObmeRix.UI
{
    public class UCCookingInformation : XBehaviour
    {
        public UCBaseText Name;
        public UCBaseText Grade;
        public UCBaseText Description;
        public UCBaseText Story;

        public void Setup(int buffCount)
        {
        }

        public void SetNameText()
        {
            if (Name != null)
            {
            }
        }

        public void SetGradeText()
        {
            if (Grade != null)
            {
            }
        }

        public void SetDescText()
        {
            if (Description != null)
            {
            }
        }

        public void SetStoryText()
        {
            if (Story != null)
            {
            }
        }
    }
}
