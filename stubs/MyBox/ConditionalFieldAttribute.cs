// Library stand-in (MyBox): an inspector hint showing a field only when another field has one of the given values; no run-time effect.
using System;

[AttributeUsage(AttributeTargets.Field)]
public class ConditionalFieldAttribute : Attribute
{
    public ConditionalFieldAttribute(string fieldToCheck, params object[] compareValues)
    {
        FieldToCheck = fieldToCheck;
        CompareValues = compareValues;
    }

    public string FieldToCheck { get; }

    public object[] CompareValues { get; }
}
