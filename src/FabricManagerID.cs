using UnityEngine;

public class FabricManagerID
{
	// Names of the Fabric events; NONE means no sound.
	public enum SoundEvent
	{
		NONE = 0,
		ui_pl_poppup_out,
		cv_male_levelup,
		cv_female_levelup,
		ui_pl_char_pickup,
		ui_pl_char_drop,
		ui_pl_bubble,
		cv_male_prompt,
		cv_female_prompt,
		ui_pl_interaction_end,
		ui_pl_coin_in,
		cv_male_happy,
		cv_female_happy,
		ui_pl_coin_out,
		ui_pl_kiss_bonus03,
		ui_pl_new_item,
		cv_male_suprise,
		cv_female_suprise,
		ui_pl_clic,
		ui_pl_upgrade,
		ui_pl_buy,
		ui_pl_arrows,
		ui_pl_poppup_in,
		mu_pl_game01,
		mi_pl_morning,
		ui_rs_pl_period,
		ui_rs_pl_day,
		ui_rs_pl_scores,
		ui_rs_pl_total,
		io_pl_safe,
		mi_pl_footsteps,
		ui_pl_timer,
		mi_pl_noon,
		mi_pl_night,
		// furniture sounds of the activity table
		io_pl_bath,
		io_pl_sink,
		io_pl_bike,
		io_pl_tv,
		io_pl_espresso,
		io_pl_fridge,
		io_pl_oven,
		io_pl_shower,
		io_pl_stereo
	}
}
