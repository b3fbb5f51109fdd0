namespace ImportXLS
{
    /// <summary> Строки пользовательского интерфейса </summary>
    internal static class StringTable
    {
        public const string IDS_STOREY = "Этаж";
        public const string IDS_IMPORT_ERROR = "Импорт SAF прерван";
    }
}
