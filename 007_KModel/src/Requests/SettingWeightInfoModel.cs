/*
 * Weighing options as strings: continuous weighing and its disable state, round-up, kg switch,
 * weigh frequency and load warning.
 */
namespace K.Model.Requests
{
    public class SettingWeightInfoModel
    {
        public string is_continuous_weighing { get; set; }
        public string is_round_up { get; set; }
        public string continuous_weighing_disable { get; set; }
        public string is_kg_switch { get; set; }
        public string weigh_frequency { get; set; }
        public string is_weigh_load_warn { get; set; }
    }
}
