/*
 * Serializable record that pairs a tutorial with three buff lists: buffs to add while it is
 * incomplete, and buffs to add or remove when it completes. Each enum field has a string copy.
 * EnumToString fills the strings from the enums, and StringToEnum rebuilds the enums from the
 * strings, so either form can be brought in step with the other.
 */
using System;


namespace ObmeRix
{
    [Serializable]
    public struct TutorialBuff
    {
        public TutorialNames Name;
        public BuffNames[] NotCompleteAddBuff;

        public BuffNames[] CompleteAddBuff;
        public BuffNames[] CompleteRemoveBuff;

        public string NameString;
        public string[] NotCompleteAddBuffString;
        public string[] CompleteAddBuffString;
        public string[] CompleteRemoveBuffString;


        public void EnumToString()
        {
            NameString = Name.ToString();
            // A null enum array leaves its matching string array as it was; it is not cleared.
            if (NotCompleteAddBuff != null)
            {
                NotCompleteAddBuffString = new string[NotCompleteAddBuff.Length];
                for (int i = 0; i < NotCompleteAddBuff.Length; i++)
                {
                    NotCompleteAddBuffString[i] = NotCompleteAddBuff[i].ToString();
                }
            }

            if (CompleteAddBuff != null)
            {
                CompleteAddBuffString = new string[CompleteAddBuff.Length];
                for (int i = 0; i < CompleteAddBuff.Length; i++)
                {
                    CompleteAddBuffString[i] = CompleteAddBuff[i].ToString();
                }
            }

            if (CompleteRemoveBuff != null)
            {
                CompleteRemoveBuffString = new string[CompleteRemoveBuff.Length];
                for (int i = 0; i < CompleteRemoveBuff.Length; i++)
                {
                    CompleteRemoveBuffString[i] = CompleteRemoveBuff[i].ToString();
                }
            }
        }

        public void StringToEnum()
        {
            // An empty name, or one that converts to None, keeps the existing Name instead of
            // overwriting it.
            if (!string.IsNullOrEmpty(NameString))
            {
                TutorialNames nameEnum = EnumConverter.ConvertToTutorial(NameString);
                if (nameEnum != TutorialNames.None)
                {
                    Name = nameEnum;
                }
            }

            if (NotCompleteAddBuffString != null)
            {
                // The enum array is rebuilt at the string array's length. A string that converts
                // to None leaves its slot at default(BuffNames); for example, a valid name
                // followed by an unknown one gives that buff followed by the default value.
                NotCompleteAddBuff = new BuffNames[NotCompleteAddBuffString.Length];
                for (int i = 0; i < NotCompleteAddBuffString.Length; i++)
                {
                    BuffNames uiType = EnumConverter.ConvertToBuff(NotCompleteAddBuffString[i]);
                    if (uiType != BuffNames.None)
                    {
                        NotCompleteAddBuff[i] = uiType;
                    }
                }
            }

            if (CompleteAddBuffString != null)
            {
                // Follows the same rebuild and unknown-name rule as the list above.
                CompleteAddBuff = new BuffNames[CompleteAddBuffString.Length];
                for (int i = 0; i < CompleteAddBuffString.Length; i++)
                {
                    BuffNames uiType = EnumConverter.ConvertToBuff(CompleteAddBuffString[i]);
                    if (uiType != BuffNames.None)
                    {
                        CompleteAddBuff[i] = uiType;
                    }
                }
            }

            if (CompleteRemoveBuffString != null)
            {
                // Follows the same rebuild and unknown-name rule as the list above; a null string
                // array leaves CompleteRemoveBuff as it was.
                CompleteRemoveBuff = new BuffNames[CompleteRemoveBuffString.Length];
                for (int i = 0; i < CompleteRemoveBuffString.Length; i++)
                {
                    BuffNames uiType = EnumConverter.ConvertToBuff(CompleteRemoveBuffString[i]);
                    if (uiType != BuffNames.None)
                    {
                        CompleteRemoveBuff[i] = uiType;
                    }
                }
            }
        }
    }
}
