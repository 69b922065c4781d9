/*
 * Wraps a mutable double balance. The balance is displayed through CurrencyUtils.Minify.
 */
using System;

[Serializable]
public class Currency {
    public double value;

    public Currency(double amount) {
        Set(amount);
    }

    /// <summary>
    /// Spend does not check CanSpend, so callers must check first or the value can go negative.
    /// </summary>
    public void Set(double amount) {
        value = amount;
    }

    public void Add(double amount) {
        value += amount;
    }

    public bool CanSpend(double amount) {
        return value >= amount;
    }

    public void Spend(double amount) {
        value -= amount;
    }

    public override string ToString() {
        return CurrencyUtils.Minify(value);
    }

    #region Operators
    /// <summary>
    /// The operators change the left operand in place and return it, so `a + 5` also changes `a`.
    /// Only the implicit conversion from double makes a new instance.
    /// </summary>
    public static Currency operator +(Currency a, double b) {
        a.Add(b);
        return a;
    }

    public static Currency operator +(Currency a, Currency b) {
        a.Add(b.value);
        return a;
    }

    public static Currency operator -(Currency a, double b) {
        a.Spend(b);
        return a;
    }

    public static Currency operator -(Currency a, Currency b) {
        a.Spend(b.value);
        return a;
    }


    public static implicit operator Currency(double amount) {
        return new Currency(amount);
    }
    #endregion //Operators
}
