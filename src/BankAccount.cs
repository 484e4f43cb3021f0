/*
 * Keeps two amounts for each currency, both stored in EncryptedPlayerPrefs: the current balance
 * and a running total of everything ever collected. The constructor loads an entry for every
 * currency enum value, so later dictionary lookups always find a key. Consume and Collect change
 * the in-memory amounts, rewrite both tables to storage, and then raise BankAccountBalanceChanged.
 */
using System;
using System.Collections.Generic;

public class BankAccount
{
    private const string SAVE_BASE_PATH_ACCOUNT = "ToyBox.Account.";
    private const string SAVE_BASE_PATH_EVER_COLLECTED = "ToyBox.EverCollected.";

    public BankAccount()
    {
        CurrencyToAmountMapping = new Dictionary<ToyBoxCurrency, int>();
        CurrencyToEverCollectedAmountMapping = new Dictionary<ToyBoxCurrency, int>();
        ReadBankAccount();
    }

    #region Logic

    private void ReadBankAccount()
    {
        foreach (ToyBoxCurrency enumValue in Enum.GetValues(typeof(ToyBoxCurrency)))
        {
            // The key is the prefix plus the enum name, the same form SaveBankAccount writes with
            // ToString; a key that was never written reads as 0.
            CurrencyToAmountMapping[enumValue] = EncryptedPlayerPrefs.GetInt(SAVE_BASE_PATH_ACCOUNT + enumValue, 0);
            CurrencyToEverCollectedAmountMapping[enumValue] = EncryptedPlayerPrefs.GetInt(SAVE_BASE_PATH_EVER_COLLECTED + enumValue, 0);
        }
    }

    private void SaveBankAccount()
    {
        // Every currency is written on each change, not only the one whose amount moved.
        foreach (ToyBoxCurrency currency in CurrencyToAmountMapping.Keys)
        {
            var currencyValue = CurrencyToAmountMapping[currency];
            log.Debug(Logger.User.Rainer, "Saving to bank account: " + currencyValue + " " + currency.ToString());
            EncryptedPlayerPrefs.SetInt(SAVE_BASE_PATH_ACCOUNT + currency.ToString(), currencyValue);
        }

        foreach (ToyBoxCurrency currency in CurrencyToEverCollectedAmountMapping.Keys)
        {
            var currencyValue = CurrencyToEverCollectedAmountMapping[currency];
            EncryptedPlayerPrefs.SetInt(SAVE_BASE_PATH_EVER_COLLECTED + currency.ToString(), currencyValue);
        }
    }

    public bool Consume(ToyBoxCurrency currency, int amount)
    {
        int balance = CurrencyToAmountMapping[currency];
        // Example: with a balance of 100, an amount of 150 returns false and nothing is changed,
        // saved or raised, while an amount of 40 leaves 60.
        if (balance < amount)
        {
            log.Warn(Logger.User.Rainer, "Cannot consume " + amount + " " + currency);
            return false;
        }

        log.Info(Logger.User.Rainer, "Consuming " + amount + " " + currency);
        CurrencyToAmountMapping[currency] -= amount;
        SaveBankAccount();
        if (BankAccountBalanceChanged != null)
        {
            BankAccountBalanceChanged();
        }
        return true; // successfully consumed
    }

    public void Collect(ToyBoxCurrency currency, int amount)
    {
        log.Debug(Logger.User.Rainer, "Collecting " + amount + " " + currency);
        CurrencyToAmountMapping[currency] += amount;
        // The ever-collected total changes only here and Consume leaves it alone, so it can be
        // larger than the current balance.
        CurrencyToEverCollectedAmountMapping[currency] += amount;
        SaveBankAccount();
        if (BankAccountBalanceChanged != null)
        {
            BankAccountBalanceChanged();
        }
    }

    public int GetAmount(ToyBoxCurrency currency)
    {
        return CurrencyToAmountMapping[currency];
    }

    public int GetEverCollectedAmount(ToyBoxCurrency currency)
    {
        return CurrencyToEverCollectedAmountMapping[currency];
    }

    #endregion

    #region Instance

    /// <summary>
    /// Raised after the new amounts are saved; it takes no arguments, so handlers read the amounts
    /// back through GetAmount.
    /// </summary>
    public System.Action BankAccountBalanceChanged;

    #endregion

    #region Properties/Fields

    private static readonly Logger log = new Logger(typeof(BankAccount));

    private Dictionary<ToyBoxCurrency, int> CurrencyToAmountMapping
    {
        get;
        set;
    }

    private Dictionary<ToyBoxCurrency, int> CurrencyToEverCollectedAmountMapping
    {
        get;
        set;
    }

    #endregion
}
