namespace GlobaleDefinitionen
{
    /// <summary>
    /// Führt einen geplanten Task aus.
    /// </summary>
    public interface ITaskAusfuehrer
    {
        bool ExportErfolgreich { get; }

        void FuehreAus(Task task, ServerParameter parameter);
    }
}
