namespace ZenleVia
{
    /// <summary> AlertManager draws the first value with its alert sprite, any other with the exclamation sprite. </summary>
    public enum AlertType
    {
        Alert,
        Exclamation
    }
}
