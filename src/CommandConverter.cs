/*
 * An extension method that splits command names into two groups: attack, jump, dash, skill and the
 * eight cartoon actions give false, and every other command gives true.
 */
namespace ObmeRix
{
    /// <summary>
    /// 버튼으로 처리해야되는 명령어 리스트
    /// </summary> 
    public static class CommandConverter
    {
        public static bool CheckCommandIsButton(this CommandNames commandName)
        {
            switch (commandName)
            {
                case CommandNames.Attack:
                case CommandNames.Jump:
                case CommandNames.Dash:
                case CommandNames.Skill:

                case CommandNames.CartoonAction_1:
                case CommandNames.CartoonAction_2:
                case CommandNames.CartoonAction_3:
                case CommandNames.CartoonAction_4:
                case CommandNames.CartoonAction_5:
                case CommandNames.CartoonAction_6:
                case CommandNames.CartoonAction_7:
                case CommandNames.CartoonAction_8:
                    return false;

                // Any command not listed above reaches this branch and returns true.
                default:
                    return true;
            }
        }
    }
}
