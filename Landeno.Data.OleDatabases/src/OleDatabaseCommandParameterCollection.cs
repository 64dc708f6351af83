using System;
using System.Collections;
using System.Collections.Generic;

namespace Landeno.Data.OleDatabases;

/// <summary>
///     Serves as a list of command parameters passed to the database for 'insert', 'update' or
///     'select' stored procedures.
/// </summary>
public class OleDatabaseCommandParameterCollection<TCommandParameter> : IEnumerable
{
    /// <summary>
    /// Insertion order is kept. This is the order in which parameters are bound to the positional
    /// placeholders.
    /// </summary>
    private readonly List<OleDatabaseCommandParameter> _parameterCollection = [];

    public IEnumerator GetEnumerator() => _parameterCollection.GetEnumerator();

    /// <summary>Gets or sets command parameter placed by index i.</summary>
    public OleDatabaseCommandParameter this[int i]
    {
        // Assigning by index does not check names, so it can create duplicates that Add would have
        // refused.
        set => _parameterCollection[i] = value;
        get => _parameterCollection[i];
    }

    /// <summary>
    ///     Get/set command parameter by parameter name. Getting an unknown parameter name
    ///     results with 'Argument exception'.
    /// </summary>
    /// <exception cref="ArgumentException">
    ///     Collection property name not found!
    /// </exception>
    public OleDatabaseCommandParameter this[string parameterName]
    {
        set
        {
            // Replaces every entry with a matching name. An unknown name is ignored silently,
            // unlike the getter, which throws.
            for (var i = 0; i < _parameterCollection.Count; i++)
                if (_parameterCollection[i].Name == parameterName) _parameterCollection[i] = value;
        }

        // Returns the first entry whose name matches exactly, case-sensitively.
        get => _parameterCollection.Find(m => m.Name == parameterName) ?? throw new ArgumentException("Unknown collection property name.");
    }

    /// <summary>Clears command parameter collection.</summary>
    public void Clear()
    {
        _parameterCollection.Clear();
    }

    /// <summary>Returns number of parameters in the parameter collection.</summary>
    public int Count() => _parameterCollection.Count;

    /// <summary>Adds new command parameter to the collection.</summary>
    /// <param name="commandParameterItem">Instance of CommandParameter.</param>
    public void Add(OleDatabaseCommandParameter commandParameterItem)
    {
        if (commandParameterItem is null)
            return;

        // A duplicate name is dropped silently, and the first parameter added keeps its value.
        if (_parameterCollection.FindIndex(commandParameter => commandParameter.Name == commandParameterItem.Name) >= 0)
            return;

        _parameterCollection.Add(commandParameterItem);
    }

    /// <summary>Removes command parameter by its name.</summary>
    public void Delete(string commandParameterName)
    {
        if (string.IsNullOrEmpty(commandParameterName))
            return;

        // Only the first match is removed. A duplicate created through the index setter would
        // survive.
        var index = _parameterCollection.FindIndex(commandParameter => commandParameter.Name == commandParameterName);

        if (index >= 0)
            _parameterCollection.RemoveAt(index);
    }

    /// <summary>Removes command parameter by its object identifier.</summary>
    public void Delete(OleDatabaseCommandParameter commandParameterItem)
    {
        if (commandParameterItem is null)
            return;

        // The parameter type does not override Equals, so this removes the same instance, not an
        // equal-looking one.
        _parameterCollection.Remove(commandParameterItem);
    }
}
