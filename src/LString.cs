/// <summary>
/// Gathers text keys as public static string fields on one declaration. Each value matches its
/// field name except LANG_ID, whose value is lowercase. The keys cover menu and garage labels, race
/// results, start and shift ratings, paint finishes, tutorial steps, and titles and texts numbered
/// by tier 1 to 5 and entry 1 to 5. The fields are static but not const or readonly, so code can
/// reassign them at runtime. The empty constructor gives instances no state, because every member
/// belongs to the type.
/// </summary>
public class LString {

	public LString()
	{

	}

	public static string 
		LANG_ID					= "lang_id",
		YOUR_SCORE				= "YOUR_SCORE",
		NEW_RECORD				= "NEW_RECORD",
		CONTINUE				= "CONTINUE",
		MAIN_MENU				= "MAIN_MENU",
		RETRY					= "RETRY",
		BUY						= "BUY",
		PLAY					= "PLAY",
		BACK					= "BACK",
		EQUIP					= "EQUIP",
		NO_ENOUGH_MONEY			= "NO_ENOUGH_MONEY",
		SPEED					= "SPEED",
		PAINT					= "PAINT",
		WHEELS					= "WHEELS",
		UPGRADE					= "UPGRADE",
		PRICE					= "PRICE",
		SETTINGS				= "SETTINGS",
		MUSIC					= "MUSIC",
		SOUNDS					= "SOUNDS",
		GARAGE					= "GARAGE",
		TOTAL					= "TOTAL",
		LOADING					= "LOADING",
		CAREER					= "CAREER",
		QUICK_RACE				= "QUICK_RACE",
		RACE					= "RACE",
		STATISTICS				= "STATISTICS",
		POWER					= "POWER",
		GRIP					= "GRIP",
		WEIGHT					= "WEIGHT",
		UNEQUIP					= "UNEQUIP",
		ENGINE_INFO				= "ENGINE_INFO",		
		NITRO_INFO				= "NITRO_INFO",		
		GEARBOX_INFO			= "GEARBOX_INFO",		
		TYRES_INFO				= "TYRES_INFO",		
		WEIGHT_INFO				= "WEIGHT_INFO",		
		OPPONENT				= "OPPONENT",		
		LENGTH					= "LENGTH",		
		DIFFICULTY				= "DIFFICULTY",		
		EASY					= "EASY",		
		MEDIUM					= "MEDIUM",		
		HARD					= "HARD",		
		MILE_1_4				= "MILE_1_4",		
		MILE_1_2				= "MILE_1_2",		
		GO						= "GO",		
		YOU_WIN					= "YOU_WIN",		
		YOU_LOST				= "YOU_LOST",		
		RESULT					= "RESULT",		
		WININGS					= "WININGS",		
		YOUR_TIME				= "YOUR_TIME",		
		OPPONENTS_TIME			= "OPPONENTS_TIME",		
		MAX_SPEED				= "MAX_SPEED",		
		PERFECT_SHIFTS			= "PERFECT_SHIFTS",		
		RACE_PRIZE				= "RACE_PRIZE",		
		LAUNCH_BONUS			= "LAUNCH_BONUS",		
		GOOD_SHIFTS				= "GOOD_SHIFTS",		
		TOTAL_WON				= "TOTAL_WON",		
		CAREER_WON				= "CAREER_WON",		
		PAUSE					= "PAUSE",		
		ON						= "ON",		
		OFF						= "OFF",		
		INSTRUCTIONS			= "INSTRUCTIONS",		
		UNITS					= "UNITS",		
		TIER_1_TITLE			= "TIER_1_TITLE",
		TIER_2_TITLE			= "TIER_2_TITLE",
		TIER_3_TITLE			= "TIER_3_TITLE",
		TIER_4_TITLE			= "TIER_4_TITLE",
		TIER_5_TITLE			= "TIER_5_TITLE",
		QUICK_1_TITLE			= "QUICK_1_TITLE",
		QUICK_2_TITLE			= "QUICK_2_TITLE",
		QUICK_3_TITLE			= "QUICK_3_TITLE",

		QUICK_1_TEXT			= "QUICK_1_TEXT",		
		QUICK_2_TEXT			= "QUICK_2_TEXT",		
		QUICK_3_TEXT			= "QUICK_3_TEXT",		

		TIER_TEXT_1_1			= "TIER_TEXT_1_1",		
		TIER_TEXT_1_2			= "TIER_TEXT_1_2",		
		TIER_TEXT_1_3			= "TIER_TEXT_1_3",		
		TIER_TEXT_1_4			= "TIER_TEXT_1_4",		
		TIER_TEXT_1_5			= "TIER_TEXT_1_5",		
					
		TIER_TEXT_2_1			= "TIER_TEXT_2_1",		
		TIER_TEXT_2_2			= "TIER_TEXT_2_2",		
		TIER_TEXT_2_3			= "TIER_TEXT_2_3",		
		TIER_TEXT_2_4			= "TIER_TEXT_2_4",		
		TIER_TEXT_2_5			= "TIER_TEXT_2_5",		
					
		TIER_TEXT_3_1			= "TIER_TEXT_3_1",		
		TIER_TEXT_3_2			= "TIER_TEXT_3_2",		
		TIER_TEXT_3_3			= "TIER_TEXT_3_3",		
		TIER_TEXT_3_4			= "TIER_TEXT_3_4",		
		TIER_TEXT_3_5			= "TIER_TEXT_3_5",		
					
		TIER_TEXT_4_1			= "TIER_TEXT_4_1",		
		TIER_TEXT_4_2			= "TIER_TEXT_4_2",		
		TIER_TEXT_4_3			= "TIER_TEXT_4_3",		
		TIER_TEXT_4_4			= "TIER_TEXT_4_4",		
		TIER_TEXT_4_5			= "TIER_TEXT_4_5",		
					
		TIER_TEXT_5_1			= "TIER_TEXT_5_1",		
		TIER_TEXT_5_2			= "TIER_TEXT_5_2",		
		TIER_TEXT_5_3			= "TIER_TEXT_5_3",		
		TIER_TEXT_5_4			= "TIER_TEXT_5_4",		
		TIER_TEXT_5_5			= "TIER_TEXT_5_5",		


		TUTORIAL_1				= "TUTORIAL_1",
		TUTORIAL_2				= "TUTORIAL_2",
		TUTORIAL_3				= "TUTORIAL_3",
		TUTORIAL_4				= "TUTORIAL_4",
		TUTORIAL_5				= "TUTORIAL_5",
		GAME_COMPLETED			= "GAME_COMPLETED",

		PERFECT					= "PERFECT",
		REV_LESS				= "REV_LESS",
		REV_MORE				= "REV_MORE",

		PERFECT_START			= "PERFECT_START",
		GOOD_START				= "GOOD_START",
		SLOW_START				= "SLOW_START",
		WHEELSPIN_START			= "WHEELSPIN_START",

		PERFECT_SHIFT			= "PERFECT_SHIFT",
		GOOD_SHIFT				= "GOOD_SHIFT",
		EARLY_SHIFT				= "EARLY_SHIFT",
		LATE_SHIFT				= "LATE_SHIFT",
		FIT						= "FIT",
		FITTED					= "FITTED",
		LOCKED					= "LOCKED",
		DEALER					= "DEALER",
		CAR_TIER				= "CAR_TIER",
		STANDARD				= "STANDARD",			
		SATIN					= "SATIN",			
		NEON					= "NEON",			
		POLARIZED				= "POLARIZED",
		APPLY					= "APPLY",
		GEARBOX = "GEARBOX",
		SHIFTING = "SHIFTING",
		ENGINE = "ENGINE",
		TIRES = "TIRES"	;			

}
