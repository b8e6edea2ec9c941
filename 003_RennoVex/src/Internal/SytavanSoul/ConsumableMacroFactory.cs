/*
 * Maps each consumable type to a ready-made LED or motor macro. CreateMacroForCosumable switches
 * on the type and hands off to one of three static builders. Each builder creates a new Macro and
 * appends its commands in play order. Rainbow drive and emergency share the colour-cycle macro,
 * flip trick and jump share the motor-burst macro, and any other type gets an empty macro.
 */
using RennoVex.Internal.Macros;

namespace RennoVex.Internal.SytavanSoul {

	internal class ConsumableMacroFactory {
		
		public ConsumableMacroFactory(){}

		/// <summary>
		/// Unlisted enum values fall to the default branch rather than throwing, so callers always
		/// receive a non-null Macro.
		/// </summary>
		public static Macro CreateMacroForCosumable(SoulConsumable.ConsumableType type){
			
			switch(type){
			case SoulConsumable.ConsumableType.RainbowDrive:		  
				return CreateRainbowDriveMacro();
			case SoulConsumable.ConsumableType.FlipTrick:	 
				return CreateFlipMacro();
			case SoulConsumable.ConsumableType.Jump:				  
				return CreateFlipMacro();
			case SoulConsumable.ConsumableType.Emergency:
				return CreateRainbowDriveMacro();
			default:
				return CreateBlankMacro();
			}

		}


		public static Macro CreateRainbowDriveMacro(){

			// Commands run in insertion order, so the white start colour is set once before the
			// loop. Everything between the loop-for and loop-end commands repeats.
			Macro macro = new Macro(MacroFlags.BypassBrightness);
			
			macro.AddCommand(new MacroRGBLEDCommand(1.0f,1.0f,1.0f,0));	//White
			
			// One pass holds six 200 ms delays, so 50 passes add up to 50 × 6 × 200 = 60,000 ms of
			// delay, about a minute of cycling.
			macro.AddCommand(new MacroLoopForCommand(50));		//Loop 50 times
			
			macro.AddCommand(new MacroRGBLEDCommand(1.0f,0f,0f,0));	//Red
			// Each colour is snapped on and then faded toward the following colour over 200 ms,
			// while the delay waits out the fade. The last fade returns to red, so each pass flows
			// into the next.
			macro.AddCommand(new MacroFadeCommand(1.0f,0.50f,0f,200));
			macro.AddCommand(new MacroDelayCommand(200));
			
			macro.AddCommand(new MacroRGBLEDCommand(1.0f,0.50f,0f,0));	//Orange
			macro.AddCommand(new MacroFadeCommand(1.0f,1.0f,0f,200));
			macro.AddCommand(new MacroDelayCommand(200));
			
			macro.AddCommand(new MacroRGBLEDCommand(1.0f,1.0f,0f,0));	//Yellow
			macro.AddCommand(new MacroFadeCommand(0f,1.0f,0f,200));
			macro.AddCommand(new MacroDelayCommand(200));
			
			macro.AddCommand(new MacroRGBLEDCommand(0.15f,1.0f,0f,0));	//Green
			macro.AddCommand(new MacroFadeCommand(0f,0f,1.0f,200));
			macro.AddCommand(new MacroDelayCommand(200));
			
			macro.AddCommand(new MacroRGBLEDCommand(0f,0f,1.0f,0));	//Blue
			macro.AddCommand(new MacroFadeCommand(0.85f,0f,1.0f,200));
			macro.AddCommand(new MacroDelayCommand(200));
			
			macro.AddCommand(new MacroRGBLEDCommand(0.85f,0f,1.0f,0));	//Purple
			macro.AddCommand(new MacroFadeCommand(1.0f,0f,0f,200));
			macro.AddCommand(new MacroDelayCommand(200));
			
			macro.AddCommand(new MacroLoopEndCommand());					//Loop
			
			return macro;
		}
		
		
		public static Macro CreateFlipMacro(){
			
			//Create new macro
			Macro macro = new Macro(MacroFlags.BypassShields);	//Bypass shields, in-case they are enabled.
			
			macro.AddCommand(new MacroRGBLEDCommand(0.3f,0f,1.0f, 200));	//PURPLE
			// Each pass drives both motors forward at 255 for 666 ms and then turns stabilization
			// on. With two passes that is about 1.3 s of motor time in all.
			macro.AddCommand(new MacroLoopForCommand(2));					//TWO TIMES
			
			macro.AddCommand(new MacroRawMotorCommand(MacroRawMotorMode.Forward, 255, MacroRawMotorMode.Forward, 255));
			
			macro.AddCommand(new MacroDelayCommand(666));
			
			macro.AddCommand(new MacroStabilizationCommand(true));
			
			macro.AddCommand(new MacroLoopEndCommand());					//Loop

			return macro;

		}
		
		
		/// <summary>
		/// Used for unrecognised consumable types; it is built with the parameterless constructor
		/// and carries no commands.
		/// </summary>
		public static Macro CreateBlankMacro(){
			
			//Create new macro
			Macro macro = new Macro();
						
			return macro;
		}
		
		
	}
}
