namespace UI.Core.Localization
{
    /// <summary>
    /// A control whose texts are looked up by key.
    /// </summary>
    public interface ILocalizable
    {
        string PropertyId { get; }

        string LocalizationKey { get; }

        string TooltipLocalizationKey { get; }

        string UnlocalizedValue { get; }

        object[] Params { get; }

        string ParameterGroupName { get; set; }
    }
}
