/*
 * Holds the player's five currency balances as plain int fields, and routes every read and write
 * through a switch on CurrencyNames. Callers check funds with TryUse or TryUseWithUI, neither of
 * which deducts anything, and then call Use. Add, Use and Set send CURRENCY_UPDATED only for a
 * currency that the switch recognises.
 */
using System;
using UnityEngine;


namespace ObmeRix.Data.Game
{
    /// <summary>
    /// 게임 데이터 - 재화(화폐)
    /// </summary>
    [System.Serializable]
    public class GameDataCurrency
    {
        #region Variables

        /// <summary>
        /// These are the serialized balances. Set keeps them at zero or above, but Add and Use do
        /// not.
        /// </summary>
        public int m_gem;
        public int m_rose;
        public int m_coin;
        public int m_chip;
        public int m_cube;

        #endregion // Variables


        #region Methods

        /// <summary>
        /// Only compares the balance with amount and changes nothing. An unhandled name reads as 0,
        /// so TryUse(None, 1) is false, and a zero or negative amount always passes.
        /// </summary>
        public bool TryUse(CurrencyNames currencyName, int amount)
        {
            if (Get(currencyName) >= amount)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Works like TryUse, except that None always succeeds. On a shortfall it shows a warning
        /// over the player character, if one exists, and sends CURRENCY_UPDATE_FAILED before
        /// returning false. Example: holding 30 coins and asking for 50 gives the warning and
        /// returns false.
        /// </summary>
        public bool TryUseWithUI(CurrencyNames currencyName, int amount)
        {
            if (currencyName == CurrencyNames.None)
            {
                return true;
            }

            if (Get(currencyName) >= amount)
            {
                return true;
            }

            if (CharacterManager.playerCharacter != null)
            {
                CharacterManager.playerCharacter.SpawnFloatyWarningText(WarningTypes.LackOfGoods);
            }

            GlobalEvent<CurrencyNames>.Send(GlobalEventType.CURRENCY_UPDATE_FAILED, currencyName);
            return false;
        }

        public void Add(CurrencyNames currencyName, int amount)
        {
            switch (currencyName)
            {
                case CurrencyNames.Gem: m_gem += amount; break;
                case CurrencyNames.Rose: m_rose += amount; break;
                case CurrencyNames.Coin: m_coin += amount; break;
                case CurrencyNames.Chip: m_chip += amount; break;
                case CurrencyNames.Cube: m_cube += amount; break;
                default: return;
            }

            GlobalEvent<CurrencyNames>.Send(GlobalEventType.CURRENCY_UPDATED, currencyName);
        }

        /// <summary>
        /// Subtracts with no floor, so using 50 out of 30 leaves -20; pair it with a TryUse check.
        /// Unhandled names return before the event is sent.
        /// </summary>
        public void Use(CurrencyNames currencyName, int amount)
        {
            switch (currencyName)
            {
                case CurrencyNames.Gem: m_gem -= amount; break;
                case CurrencyNames.Rose: m_rose -= amount; break;
                case CurrencyNames.Coin: m_coin -= amount; break;
                case CurrencyNames.Chip: m_chip -= amount; break;
                case CurrencyNames.Cube: m_cube -= amount; break;
                default: return;
            }

            GlobalEvent<CurrencyNames>.Send(GlobalEventType.CURRENCY_UPDATED, currencyName);
        }

        /// <summary>
        /// Clamps at zero: Set(Coin, -5) stores 0 and still sends the update.
        /// </summary>
        public void Set(CurrencyNames currencyName, int amount)
        {
            switch (currencyName)
            {
                case CurrencyNames.Gem: m_gem = Math.Max(0, amount); break;
                case CurrencyNames.Rose: m_rose = Math.Max(0, amount); break;
                case CurrencyNames.Coin: m_coin = Math.Max(0, amount); break;
                case CurrencyNames.Chip: m_chip = Math.Max(0, amount); break;
                case CurrencyNames.Cube: m_cube = Math.Max(0, amount); break;
                default: return;
            }

            GlobalEvent<CurrencyNames>.Send(GlobalEventType.CURRENCY_UPDATED, currencyName);
        }

        /// <summary>
        /// Any name outside the five cases, including None, reads as 0.
        /// </summary>
        public int Get(CurrencyNames currencyName)
        {
            switch (currencyName)
            {
                case CurrencyNames.Gem: return m_gem;
                case CurrencyNames.Rose: return m_rose;
                case CurrencyNames.Coin: return m_coin;
                case CurrencyNames.Chip: return m_chip;
                case CurrencyNames.Cube: return m_cube;
            }
            return 0;
        }

        /// <summary>
        /// Converts the numeric TID to CurrencyNames first, so a TID that maps to none of the five
        /// handled names reads as 0.
        /// </summary>
        public int Get(int currencyTID)
        {
            return Get(BitConvert.IntToEnum32<CurrencyNames>(currencyTID));
        }

        /// <summary>
        /// Resets only gem and rose. Coin, chip and cube are kept, and no update event is sent.
        /// </summary>
        public void RemoveIngameData()
        {
            m_gem = 0;
            m_rose = 0;
        }

        #endregion // Methods

        #region Static

        public static GameDataCurrency CreateDefault()
        {
            GameDataCurrency newData = new GameDataCurrency();
            newData.m_gem = 0;
            newData.m_coin = 0;
            newData.m_rose = 0;
            newData.m_chip = 0;
            newData.m_cube = 0;
            return newData;
        }

        #endregion // Static
    }
}
