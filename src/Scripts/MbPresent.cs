/// <summary>
/// A holder whose only member is the nested AchieveType enum; NONE comes first, so it is value 0
/// and the default of any unset AchieveType field.
/// </summary>
public class MbPresent {

	// Google Play achievements; the names are the achievement ids
	public enum AchieveType {
		NONE,
		do_you_understand_the_game,
		basic_power,
		super_power,
		you_became_the_demon,
		i_am_fearless,
		playing_doctor,
		i_also_used_to_be_a_student,
		soul,
		novice_runner,
		soul_shards,
		run,
		souls_are_a_good_thing,
		athlete,
		bronze_medal,
		silver_medal,
		gold_medal,
		resurrection,
		two_times_resurrection,
		steady_run,
		novice_in_escape,
		beginning_expert,
		accepted_expert,
		accepted_legend,
		item_power,
		seonyeong_is_weird
	}
}
