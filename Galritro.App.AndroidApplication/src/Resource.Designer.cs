#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute("Galritro.App.AndroidApplication.Resource", IsApplication=true)]

namespace Galritro.App.AndroidApplication {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public static void UpdateIdValues() {
			global::Galritro.App.Android.Model.Resource.String.ApplicationName = global::Galritro.App.AndroidApplication.Resource.String.ApplicationName;
			global::Galritro.App.Android.Model.Resource.String.Hello = global::Galritro.App.AndroidApplication.Resource.String.Hello;
			global::Galritro.App.Android.Presentation.Resource.String.ApplicationName = global::Galritro.App.AndroidApplication.Resource.String.ApplicationName;
			global::Galritro.App.Android.Presentation.Resource.String.Hello = global::Galritro.App.AndroidApplication.Resource.String.Hello;
			global::Galritro.App.Android.Utility.Resource.String.ApplicationName = global::Galritro.App.AndroidApplication.Resource.String.ApplicationName;
			global::Galritro.App.Android.Utility.Resource.String.Hello = global::Galritro.App.AndroidApplication.Resource.String.Hello;
			global::Galritro.App.Android.Logic.Resource.String.ApplicationName = global::Galritro.App.AndroidApplication.Resource.String.ApplicationName;
			global::Galritro.App.Android.Logic.Resource.String.Hello = global::Galritro.App.AndroidApplication.Resource.String.Hello;
		}
		
		public class Animation {
			
			// aapt resource value: 0x7f040000
			public const int slide_in_left = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int slide_in_right = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int slide_out_left = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int slide_out_right = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int slide_out_right_fast = 2130968580;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Animation() {
			}
		}
		
		public class Attribute {
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Attribute() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f070003
			public const int almostblack = 2131165187;
			
			// aapt resource value: 0x7f07001c
			public const int approved = 2131165212;
			
			// aapt resource value: 0x7f070001
			public const int black = 2131165185;
			
			// aapt resource value: 0x7f070010
			public const int dark_blue = 2131165200;
			
			// aapt resource value: 0x7f070012
			public const int dark_green = 2131165202;
			
			// aapt resource value: 0x7f07001f
			public const int dark_grey = 2131165215;
			
			// aapt resource value: 0x7f070014
			public const int dark_orange = 2131165204;
			
			// aapt resource value: 0x7f070006
			public const int darkgrey = 2131165190;
			
			// aapt resource value: 0x7f070005
			public const int divider = 2131165189;
			
			// aapt resource value: 0x7f070028
			public const int editdialog_edittext = 2131165224;
			
			// aapt resource value: 0x7f070029
			public const int editdialog_hinttext = 2131165225;
			
			// aapt resource value: 0x7f070009
			public const int edittextborder = 2131165193;
			
			// aapt resource value: 0x7f070015
			public const int grey = 2131165205;
			
			// aapt resource value: 0x7f07000c
			public const int header = 2131165196;
			
			// aapt resource value: 0x7f07000f
			public const int light_blue = 2131165199;
			
			// aapt resource value: 0x7f070011
			public const int light_green = 2131165201;
			
			// aapt resource value: 0x7f070016
			public const int light_grey = 2131165206;
			
			// aapt resource value: 0x7f070013
			public const int light_orange = 2131165203;
			
			// aapt resource value: 0x7f070004
			public const int lightgrey = 2131165188;
			
			// aapt resource value: 0x7f07000a
			public const int loginbutton = 2131165194;
			
			// aapt resource value: 0x7f07000b
			public const int loginbuttontext = 2131165195;
			
			// aapt resource value: 0x7f07000e
			public const int menubutton = 2131165198;
			
			// aapt resource value: 0x7f070017
			public const int middle_grey = 2131165207;
			
			// aapt resource value: 0x7f07001e
			public const int nieuw = 2131165214;
			
			// aapt resource value: 0x7f070019
			public const int normal = 2131165209;
			
			// aapt resource value: 0x7f070002
			public const int opaqueblack = 2131165186;
			
			// aapt resource value: 0x7f07000d
			public const int overlay = 2131165197;
			
			// aapt resource value: 0x7f070007
			public const int pink = 2131165191;
			
			// aapt resource value: 0x7f07001b
			public const int processed = 2131165211;
			
			// aapt resource value: 0x7f070000
			public const int red = 2131165184;
			
			// aapt resource value: 0x7f07001d
			public const int rejected = 2131165213;
			
			// aapt resource value: 0x7f070020
			public const int simpledialog_background = 2131165216;
			
			// aapt resource value: 0x7f070022
			public const int simpledialog_divider = 2131165218;
			
			// aapt resource value: 0x7f070023
			public const int simpledialog_message = 2131165219;
			
			// aapt resource value: 0x7f070021
			public const int simpledialog_title = 2131165217;
			
			// aapt resource value: 0x7f070024
			public const int simpledialogbutton = 2131165220;
			
			// aapt resource value: 0x7f070026
			public const int simpledialogbutton_pressed = 2131165222;
			
			// aapt resource value: 0x7f070027
			public const int simpledialogbutton_stroke = 2131165223;
			
			// aapt resource value: 0x7f070025
			public const int simpledialogbutton_text = 2131165221;
			
			// aapt resource value: 0x7f07001a
			public const int submitted = 2131165210;
			
			// aapt resource value: 0x7f070018
			public const int transparent = 2131165208;
			
			// aapt resource value: 0x7f070008
			public const int white = 2131165192;
			
			// aapt resource value: 0x7f07002a
			public const int add_button = 2131165226;
			
			// aapt resource value: 0x7f07002b
			public const int add_button_disabled = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int black_font = 2131165228;
			
			// aapt resource value: 0x7f07002d
			public const int brand_color = 2131165229;
			
			// aapt resource value: 0x7f07002e
			public const int disableorange = 2131165230;
			
			// aapt resource value: 0x7f07002f
			public const int gray_font = 2131165231;
			
			// aapt resource value: 0x7f070030
			public const int orangebuttoncolor = 2131165232;
			
			// aapt resource value: 0x7f070031
			public const int wit = 2131165233;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f08000b
			public const int large = 2131230731;
			
			// aapt resource value: 0x7f080001
			public const int margin = 2131230721;
			
			// aapt resource value: 0x7f080003
			public const int margin_bottom = 2131230723;
			
			// aapt resource value: 0x7f080010
			public const int margin_extralarge = 2131230736;
			
			// aapt resource value: 0x7f08000c
			public const int margin_extrasmall = 2131230732;
			
			// aapt resource value: 0x7f08000f
			public const int margin_large = 2131230735;
			
			// aapt resource value: 0x7f080011
			public const int margin_layout = 2131230737;
			
			// aapt resource value: 0x7f080004
			public const int margin_left = 2131230724;
			
			// aapt resource value: 0x7f08000e
			public const int margin_medium = 2131230734;
			
			// aapt resource value: 0x7f080005
			public const int margin_right = 2131230725;
			
			// aapt resource value: 0x7f08000d
			public const int margin_small = 2131230733;
			
			// aapt resource value: 0x7f080002
			public const int margin_top = 2131230722;
			
			// aapt resource value: 0x7f08000a
			public const int medium = 2131230730;
			
			// aapt resource value: 0x7f080006
			public const int padding = 2131230726;
			
			// aapt resource value: 0x7f080016
			public const int padding_extralarge = 2131230742;
			
			// aapt resource value: 0x7f080012
			public const int padding_extrasmall = 2131230738;
			
			// aapt resource value: 0x7f080015
			public const int padding_large = 2131230741;
			
			// aapt resource value: 0x7f080017
			public const int padding_layout = 2131230743;
			
			// aapt resource value: 0x7f080007
			public const int padding_left = 2131230727;
			
			// aapt resource value: 0x7f080014
			public const int padding_medium = 2131230740;
			
			// aapt resource value: 0x7f080008
			public const int padding_right = 2131230728;
			
			// aapt resource value: 0x7f080013
			public const int padding_small = 2131230739;
			
			// aapt resource value: 0x7f080021
			public const int radius_extralarge = 2131230753;
			
			// aapt resource value: 0x7f08001d
			public const int radius_extrasmall = 2131230749;
			
			// aapt resource value: 0x7f080020
			public const int radius_large = 2131230752;
			
			// aapt resource value: 0x7f08001f
			public const int radius_medium = 2131230751;
			
			// aapt resource value: 0x7f08001e
			public const int radius_small = 2131230750;
			
			// aapt resource value: 0x7f080009
			public const int small = 2131230729;
			
			// aapt resource value: 0x7f08001c
			public const int textsize_extralarge = 2131230748;
			
			// aapt resource value: 0x7f080018
			public const int textsize_extrasmall = 2131230744;
			
			// aapt resource value: 0x7f08001b
			public const int textsize_large = 2131230747;
			
			// aapt resource value: 0x7f08001a
			public const int textsize_medium = 2131230746;
			
			// aapt resource value: 0x7f080019
			public const int textsize_small = 2131230745;
			
			// aapt resource value: 0x7f080000
			public const int zero = 2131230720;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int actionbar_logo_spacing = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int back_accessory = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int back_button = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int background_actionbar = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int border = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int borderbottom = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int ic_home_select = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int button_custom_general = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int ic_home_order = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int ic_home_information = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int ic_home_between_synchronize = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int ic_home_synchronize = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int ic_home_photo = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int ic_home_time_sheet = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int button_text_red_pink_grey = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int generic_background = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int icon = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int icon_accessory_approval = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int icon_accessory_detail = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int icon_actionbar = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int icon_catalogus_active = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int icon_catalogus_inactive = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int icon_checkmark = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int icon_clock_active_old = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int icon_clock_inactive_old = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int icon_delete = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int icon_download = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int icon_edit = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int icon_fotokiezen_disabled = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int icon_fotokiezen_enabled = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int icon_fotomaken_disabled = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int icon_fotomaken_enabled = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int icon_loginuser = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int icon_logout = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int icon_menu_productinfo_active = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int icon_menu_productinfo_inactive = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int icon_navigate_left = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int icon_navigate_right = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int icon_overlay_inspection = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int icon_overlay_object = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int icon_overlay_photo = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int icon_overlay_sync = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int icon_overzicht_active = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int icon_overzicht_inactive = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int icon_synchroniseren_disabled = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int icon_synchroniseren_enabled = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int icon_synchroniseren_indicatie = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int icon_synchroniseren_indicatie_enabled = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int icon_tijdschrijven_active = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int icon_tijdschrijven_inactive = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int icon_zoeken_active = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int icon_zoeken_inactive = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int indicator_selected = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int indicator_unselected = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int roundedborder = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int simpledialog_button = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int simpledialog_button_normalstate = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int simpledialog_button_pressedstate = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int tile_currentday = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int tile_currentday_old = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int tile_disabled = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int tile_firstselected_aangeboden = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int tile_firstselected_afgekeurd = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int tile_firstselected_goedgekeurd = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int tile_firstselected_nieuw = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int tile_firstselected_verwerkt = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int tile_regular = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int tile_regular_old = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int tile_regular_old2 = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int tile_regular_old3 = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int tile_selected_aangeboden = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int tile_selected_afgekeurd = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int tile_selected_goedgekeurd = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int tile_selected_nieuw = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int tile_selected_verwerkt = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int tile_selectedday = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int tile_selectedday_old = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int tile_selectedday_old2 = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int tile_threedays = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int tile_threedays_old = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int tile_threedays_old1 = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int tile_week_aangeboden = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int tile_week_afgekeurd = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int tile_week_goedgekeurd = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int tile_week_nieuw = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int tile_week_selected_leeg = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int tile_week_verwerkt = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int zimg_background_actionbar = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int zimg_background_calendar_bottom = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int zimg_background_calendar_bottom_simple = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int zimg_background_dayview_dayheader = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int zimg_background_dayview_invoer = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int zimg_background_dayview_tablerow = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int zimg_background_loginrow = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int zimg_background_monthheader = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int zimg_background_tablerow = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int zimg_background_tablerow_header = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int zimg_background_tablerow_totals = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int zimg_background_weekdays = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int zimg_icon_aanbieden = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int zimg_icon_actionbar = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int zimg_icon_menu_document = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int zimg_icon_menu_help = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int zimg_icon_menu_info = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int zimg_icon_menu_kalender = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int zimg_icon_menu_loguit = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int zimg_icon_menu_url = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int zimg_icon_navleft = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int zimg_icon_navright = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int zimg_icon_toelichting_disabled = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int zimg_icon_toelichting_enabled = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int zimg_logo_login = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int zimg_logo_newnexus_mobile = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int MenuButtonSynch = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int MenuButtonSynchAlert = 2130837618;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f0b010d
			public const int SearchImageView = 2131427597;
			
			// aapt resource value: 0x7f0b0075
			public const int btnAddItemResult = 2131427445;
			
			// aapt resource value: 0x7f0b0087
			public const int AddButton = 2131427463;
			
			// aapt resource value: 0x7f0b00f9
			public const int btnOne = 2131427577;
			
			// aapt resource value: 0x7f0b0104
			public const int btnAgainInspection = 2131427588;
			
			// aapt resource value: 0x7f0b00ac
			public const int btnAttach = 2131427500;
			
			// aapt resource value: 0x7f0b0071
			public const int btnAttachInspection = 2131427441;
			
			// aapt resource value: 0x7f0b00ab
			public const int btnBack = 2131427499;
			
			// aapt resource value: 0x7f0b0003
			public const int btnBackAddCause = 2131427331;
			
			// aapt resource value: 0x7f0b0008
			public const int btnBackAddCustomer = 2131427336;
			
			// aapt resource value: 0x7f0b0011
			public const int btnBackAddInspectionObject = 2131427345;
			
			// aapt resource value: 0x7f0b001a
			public const int btnBackAddInspectionObjectPart = 2131427354;
			
			// aapt resource value: 0x7f0b001e
			public const int btnBackAddItemDetail = 2131427358;
			
			// aapt resource value: 0x7f0b002d
			public const int btnBackAddOrderEntryDetail = 2131427373;
			
			// aapt resource value: 0x7f0b0039
			public const int btnBackAddProjectOfferte = 2131427385;
			
			// aapt resource value: 0x7f0b005a
			public const int btnBackCalculationSelection = 2131427418;
			
			// aapt resource value: 0x7f0b0070
			public const int btnBackInspection = 2131427440;
			
			// aapt resource value: 0x7f0b0023
			public const int btnBackItemResult = 2131427363;
			
			// aapt resource value: 0x7f0b0086
			public const int BackButton = 2131427462;
			
			// aapt resource value: 0x7f0b00b4
			public const int btnBackOpenOrders = 2131427508;
			
			// aapt resource value: 0x7f0b00bf
			public const int btnBackOrderDelivery = 2131427519;
			
			// aapt resource value: 0x7f0b00d6
			public const int btnBackProductInformation = 2131427542;
			
			// aapt resource value: 0x7f0b00d4
			public const int btnBackToProductInfo = 2131427540;
			
			// aapt resource value: 0x7f0b003f
			public const int btnCalculationAddProject = 2131427391;
			
			// aapt resource value: 0x7f0b00f0
			public const int btnAnnuleren = 2131427568;
			
			// aapt resource value: 0x7f0b00f5
			public const int btnCancelTab2 = 2131427573;
			
			// aapt resource value: 0x7f0b0102
			public const int btnViewAnnuleren = 2131427586;
			
			// aapt resource value: 0x7f0b00ce
			public const int btnDeleteOrderEntry = 2131427534;
			
			// aapt resource value: 0x7f0b00c2
			public const int btnDeliver = 2131427522;
			
			// aapt resource value: 0x7f0b00aa
			public const int btnEditInspectionListItemValue = 2131427498;
			
			// aapt resource value: 0x7f0b00bc
			public const int btnFinishOrderDelivered = 2131427516;
			
			// aapt resource value: 0x7f0b00c0
			public const int btnFinishOrderDelivery = 2131427520;
			
			// aapt resource value: 0x7f0b00b7
			public const int btnGoToMenu = 2131427511;
			
			// aapt resource value: 0x7f0b007a
			public const int btnGoToMenuItemSearch = 2131427450;
			
			// aapt resource value: 0x7f0b0109
			public const int btnIllnessTimeObjectSelection = 2131427593;
			
			// aapt resource value: 0x7f0b0059
			public const int btnItemRegistration = 2131427417;
			
			// aapt resource value: 0x7f0b00fa
			public const int btnKlaarTab3 = 2131427578;
			
			// aapt resource value: 0x7f0b00fc
			public const int btnFive = 2131427580;
			
			// aapt resource value: 0x7f0b0103
			public const int btnKlaarTab6 = 2131427587;
			
			// aapt resource value: 0x7f0b0093
			public const int btnLogin = 2131427475;
			
			// aapt resource value: 0x7f0b00a4
			public const int btnManufacturerNewOrderEntry = 2131427492;
			
			// aapt resource value: 0x7f0b009c
			public const int MenuButton_Button = 2131427484;
			
			// aapt resource value: 0x7f0b009d
			public const int MenuButton_TextView = 2131427485;
			
			// aapt resource value: 0x7f0b00b5
			public const int NewOrderButton = 2131427509;
			
			// aapt resource value: 0x7f0b0014
			public const int btnObjectTypeAddInspectionObject = 2131427348;
			
			// aapt resource value: 0x7f0b0099
			public const int btnOrder = 2131427481;
			
			// aapt resource value: 0x7f0b0083
			public const int btnOrderTabItemSearch = 2131427459;
			
			// aapt resource value: 0x7f0b0082
			public const int btnOrderTabOrder = 2131427458;
			
			// aapt resource value: 0x7f0b003c
			public const int btnAddOrganisationAddProject = 2131427388;
			
			// aapt resource value: 0x7f0b0028
			public const int btnPaintAddItemEntry = 2131427368;
			
			// aapt resource value: 0x7f0b00a3
			public const int btnPaintNewOrderEntry = 2131427491;
			
			// aapt resource value: 0x7f0b00c1
			public const int btnPickUp = 2131427521;
			
			// aapt resource value: 0x7f0b003d
			public const int BtnProjectTypeAddProject = 2131427389;
			
			// aapt resource value: 0x7f0b007b
			public const int btnResetItemSearch = 2131427451;
			
			// aapt resource value: 0x7f0b0004
			public const int btnSaveAddCause = 2131427332;
			
			// aapt resource value: 0x7f0b0009
			public const int btnSaveAddCustomer = 2131427337;
			
			// aapt resource value: 0x7f0b0012
			public const int btnSaveAddInspectionObject = 2131427346;
			
			// aapt resource value: 0x7f0b001b
			public const int btnSaveAddInspectionObjectPart = 2131427355;
			
			// aapt resource value: 0x7f0b001f
			public const int btnSaveAddItemDetail = 2131427359;
			
			// aapt resource value: 0x7f0b0036
			public const int btnSaveAddOrderEntryDetail = 2131427382;
			
			// aapt resource value: 0x7f0b00d7
			public const int btnSaveAddOrderEntryProdInfo = 2131427543;
			
			// aapt resource value: 0x7f0b003a
			public const int btnSaveAddProject = 2131427386;
			
			// aapt resource value: 0x7f0b0024
			public const int btnSaveItemEntry = 2131427364;
			
			// aapt resource value: 0x7f0b0080
			public const int btnSearch = 2131427456;
			
			// aapt resource value: 0x7f0b004b
			public const int btnSelectActivity = 2131427403;
			
			// aapt resource value: 0x7f0b004c
			public const int btnSelectActivityLocation = 2131427404;
			
			// aapt resource value: 0x7f0b002c
			public const int AddLicensePlate_SelectButton = 2131427372;
			
			// aapt resource value: 0x7f0b0096
			public const int btnSelectPicture = 2131427478;
			
			// aapt resource value: 0x7f0b00ba
			public const int SubmitOrderButton = 2131427514;
			
			// aapt resource value: 0x7f0b0108
			public const int btnSpecialLeaveTimeObjectSelection = 2131427592;
			
			// aapt resource value: 0x7f0b00f8
			public const int btnThree = 2131427576;
			
			// aapt resource value: 0x7f0b00fb
			public const int btnStartInspectieTab4 = 2131427579;
			
			// aapt resource value: 0x7f0b0097
			public const int btnSynchronize = 2131427479;
			
			// aapt resource value: 0x7f0b00d8
			public const int btnTabGoToAddOrderEntry = 2131427544;
			
			// aapt resource value: 0x7f0b002f
			public const int btnTabGoToProductInformation = 2131427375;
			
			// aapt resource value: 0x7f0b0095
			public const int btnTakePicture = 2131427477;
			
			// aapt resource value: 0x7f0b0098
			public const int btnTimeRegistration = 2131427480;
			
			// aapt resource value: 0x7f0b0107
			public const int btnTimeoffTimeObjectSelection = 2131427591;
			
			// aapt resource value: 0x7f0b0027
			public const int btnUnitAddItemEntry = 2131427367;
			
			// aapt resource value: 0x7f0b00a2
			public const int btnUnitNewOrderEntry = 2131427490;
			
			// aapt resource value: 0x7f0b00ef
			public const int btnVerder = 2131427567;
			
			// aapt resource value: 0x7f0b00f3
			public const int btnVerderTab2 = 2131427571;
			
			// aapt resource value: 0x7f0b0100
			public const int btnCameraUpload = 2131427584;
			
			// aapt resource value: 0x7f0b00f4
			public const int buttonWijzigenObjectPart = 2131427572;
			
			// aapt resource value: 0x7f0b0101
			public const int buttonWijzigen = 2131427585;
			
			// aapt resource value: 0x7f0b006d
			public const int CancelButtonTextView = 2131427437;
			
			// aapt resource value: 0x7f0b006e
			public const int ConfirmButtonTextView = 2131427438;
			
			// aapt resource value: 0x7f0b0068
			public const int calItemText = 2131427432;
			
			// aapt resource value: 0x7f0b006f
			public const int FragmentContainer = 2131427439;
			
			// aapt resource value: 0x7f0b0064
			public const int daysLayout = 2131427428;
			
			// aapt resource value: 0x7f0b006c
			public const int EditTextView = 2131427436;
			
			// aapt resource value: 0x7f0b0006
			public const int etNameAddCause = 2131427334;
			
			// aapt resource value: 0x7f0b0034
			public const int etAmountAddOrderEntryDetail = 2131427380;
			
			// aapt resource value: 0x7f0b00a6
			public const int etAmountNewOrderEntry = 2131427494;
			
			// aapt resource value: 0x7f0b0055
			public const int etBreakAdvancedRegistration = 2131427413;
			
			// aapt resource value: 0x7f0b00ea
			public const int etBreakSimpleRegistration = 2131427562;
			
			// aapt resource value: 0x7f0b000f
			public const int etCityAddCustomer = 2131427343;
			
			// aapt resource value: 0x7f0b0018
			public const int etCityAddInspectionObject = 2131427352;
			
			// aapt resource value: 0x7f0b00c6
			public const int etCityOrderDelivery = 2131427526;
			
			// aapt resource value: 0x7f0b0092
			public const int etDomain = 2131427474;
			
			// aapt resource value: 0x7f0b0026
			public const int etItemDescription = 2131427366;
			
			// aapt resource value: 0x7f0b00a1
			public const int etItemDescriptionNewOrderEntry = 2131427489;
			
			// aapt resource value: 0x7f0b009e
			public const int NewLicensePlate_NameEditText = 2131427486;
			
			// aapt resource value: 0x7f0b000b
			public const int etNameAddCustomer = 2131427339;
			
			// aapt resource value: 0x7f0b001d
			public const int etNameAddInspectionObjectPart = 2131427357;
			
			// aapt resource value: 0x7f0b0040
			public const int etOrderbedragAddProject = 2131427392;
			
			// aapt resource value: 0x7f0b0041
			public const int etOrderbonAddProject = 2131427393;
			
			// aapt resource value: 0x7f0b0091
			public const int etPassword = 2131427473;
			
			// aapt resource value: 0x7f0b00c8
			public const int etReceiverOrderDelivery = 2131427528;
			
			// aapt resource value: 0x7f0b0022
			public const int etSize = 2131427362;
			
			// aapt resource value: 0x7f0b0035
			public const int etSpecificationAddOrderEntryDetail = 2131427381;
			
			// aapt resource value: 0x7f0b00a7
			public const int etSpecificationNewOrderEntry = 2131427495;
			
			// aapt resource value: 0x7f0b000c
			public const int etStreetAddCustomer = 2131427340;
			
			// aapt resource value: 0x7f0b0015
			public const int etStreetAddInspectionObject = 2131427349;
			
			// aapt resource value: 0x7f0b000d
			public const int etStreetNumberAddCustomer = 2131427341;
			
			// aapt resource value: 0x7f0b0016
			public const int etStreetNumberAddInspectionObject = 2131427350;
			
			// aapt resource value: 0x7f0b00c4
			public const int etStreetOrderDelivery = 2131427524;
			
			// aapt resource value: 0x7f0b0058
			public const int etTimeEndWorkAdvancedRegistration = 2131427416;
			
			// aapt resource value: 0x7f0b004f
			public const int etTimeLeaveAdvancedRegistration = 2131427407;
			
			// aapt resource value: 0x7f0b00e6
			public const int etTimeLeaveSimpleRegistration = 2131427558;
			
			// aapt resource value: 0x7f0b0052
			public const int etTimeStartWorkAdvancedRegistration = 2131427410;
			
			// aapt resource value: 0x7f0b00e8
			public const int etTimeStartWorkSimpleRegistration = 2131427560;
			
			// aapt resource value: 0x7f0b0090
			public const int etUsername = 2131427472;
			
			// aapt resource value: 0x7f0b0029
			public const int etVolume = 2131427369;
			
			// aapt resource value: 0x7f0b00a5
			public const int etVolumeNewOrderEntry = 2131427493;
			
			// aapt resource value: 0x7f0b000e
			public const int etZipAddCustomer = 2131427342;
			
			// aapt resource value: 0x7f0b0017
			public const int etZipAddInspectionObject = 2131427351;
			
			// aapt resource value: 0x7f0b009b
			public const int fragment_container = 2131427483;
			
			// aapt resource value: 0x7f0b002a
			public const int fragment_container_add_item_entry = 2131427370;
			
			// aapt resource value: 0x7f0b0074
			public const int contentInspection = 2131427444;
			
			// aapt resource value: 0x7f0b0084
			public const int fragment_container_item_search = 2131427460;
			
			// aapt resource value: 0x7f0b00a8
			public const int fragment_container_new_item_entry = 2131427496;
			
			// aapt resource value: 0x7f0b00ae
			public const int selectionFrame = 2131427502;
			
			// aapt resource value: 0x7f0b0019
			public const int contentAddInspectionObject = 2131427353;
			
			// aapt resource value: 0x7f0b00bb
			public const int fragment_container_order = 2131427515;
			
			// aapt resource value: 0x7f0b00c9
			public const int fragment_container_order_delivery = 2131427529;
			
			// aapt resource value: 0x7f0b0044
			public const int addProjectContainer = 2131427396;
			
			// aapt resource value: 0x7f0b0043
			public const int fragment_container_subview = 2131427395;
			
			// aapt resource value: 0x7f0b010a
			public const int fragment_container_timeobject_selection = 2131427594;
			
			// aapt resource value: 0x7f0b00eb
			public const int frame1 = 2131427563;
			
			// aapt resource value: 0x7f0b00ec
			public const int frame2 = 2131427564;
			
			// aapt resource value: 0x7f0b00f1
			public const int layoutObjectPartPath = 2131427569;
			
			// aapt resource value: 0x7f0b0065
			public const int gridview = 2131427429;
			
			// aapt resource value: 0x7f0b005d
			public const int gridviewContent = 2131427421;
			
			// aapt resource value: 0x7f0b0094
			public const int menuButtonsGrid = 2131427476;
			
			// aapt resource value: 0x7f0b005e
			public const int header = 2131427422;
			
			// aapt resource value: 0x7f0b0069
			public const int hiddenValue = 2131427433;
			
			// aapt resource value: 0x7f0b00d3
			public const int imgHoursOverviewItem = 2131427539;
			
			// aapt resource value: 0x7f0b008e
			public const int imgLoginUser = 2131427470;
			
			// aapt resource value: 0x7f0b0079
			public const int imgObjectSelectionItem = 2131427449;
			
			// aapt resource value: 0x7f0b00de
			public const int imgProductInfoCell = 2131427550;
			
			// aapt resource value: 0x7f0b00dd
			public const int imgProductInfoCellDownloadComplete = 2131427549;
			
			// aapt resource value: 0x7f0b00ee
			public const int single_img = 2131427566;
			
			// aapt resource value: 0x7f0b00ed
			public const int indicator = 2131427565;
			
			// aapt resource value: 0x7f0b0067
			public const int layout = 2131427431;
			
			// aapt resource value: 0x7f0b0037
			public const int layoutBtnsAddProject = 2131427383;
			
			// aapt resource value: 0x7f0b00a0
			public const int linearLayout1 = 2131427488;
			
			// aapt resource value: 0x7f0b0081
			public const int linearLayoutTabBar = 2131427457;
			
			// aapt resource value: 0x7f0b0001
			public const int llActivitySwitch = 2131427329;
			
			// aapt resource value: 0x7f0b0007
			public const int llAddCustomerTopButtons = 2131427335;
			
			// aapt resource value: 0x7f0b0010
			public const int llAddInspectionObjectTopButtons = 2131427344;
			
			// aapt resource value: 0x7f0b002e
			public const int llAddOrderEntryDetail = 2131427374;
			
			// aapt resource value: 0x7f0b0038
			public const int llAddProjectTopButtons = 2131427384;
			
			// aapt resource value: 0x7f0b0046
			public const int llAdvancedTimeRegistration = 2131427398;
			
			// aapt resource value: 0x7f0b0053
			public const int llBreak = 2131427411;
			
			// aapt resource value: 0x7f0b00c3
			public const int llDeliveryAddress = 2131427523;
			
			// aapt resource value: 0x7f0b00c5
			public const int llDeliveryCity = 2131427525;
			
			// aapt resource value: 0x7f0b00c7
			public const int llDeliveryReceiver = 2131427527;
			
			// aapt resource value: 0x7f0b008b
			public const int llListItemSelection = 2131427467;
			
			// aapt resource value: 0x7f0b0042
			public const int linearLayoutActivities = 2131427394;
			
			// aapt resource value: 0x7f0b0048
			public const int llRegistrationInfo = 2131427400;
			
			// aapt resource value: 0x7f0b00e3
			public const int llSimpleTimeRegistration = 2131427555;
			
			// aapt resource value: 0x7f0b0106
			public const int llSpecialLeaves = 2131427590;
			
			// aapt resource value: 0x7f0b0056
			public const int llTimeEndWork = 2131427414;
			
			// aapt resource value: 0x7f0b004d
			public const int llTimeStartTravel = 2131427405;
			
			// aapt resource value: 0x7f0b0050
			public const int llTimeStartWork = 2131427408;
			
			// aapt resource value: 0x7f0b0047
			public const int llWorkorderRegistration = 2131427399;
			
			// aapt resource value: 0x7f0b0000
			public const int lllllProjectActivitySelection = 2131427328;
			
			// aapt resource value: 0x7f0b005c
			public const int lvCalculationSelection = 2131427420;
			
			// aapt resource value: 0x7f0b00e1
			public const int SelectInspectionObject_ListView = 2131427553;
			
			// aapt resource value: 0x7f0b0073
			public const int lvInspectionSelection = 2131427443;
			
			// aapt resource value: 0x7f0b0076
			public const int lvItemResult = 2131427446;
			
			// aapt resource value: 0x7f0b0085
			public const int LicensePlateSelection_ListView = 2131427461;
			
			// aapt resource value: 0x7f0b008a
			public const int ListView = 2131427466;
			
			// aapt resource value: 0x7f0b00ad
			public const int listView = 2131427501;
			
			// aapt resource value: 0x7f0b00b2
			public const int lvObjectTypeSelection = 2131427506;
			
			// aapt resource value: 0x7f0b00b6
			public const int lvOpenOrders = 2131427510;
			
			// aapt resource value: 0x7f0b00b9
			public const int lvOrder = 2131427513;
			
			// aapt resource value: 0x7f0b00d0
			public const int lvOrganisationSelectionFragment = 2131427536;
			
			// aapt resource value: 0x7f0b0066
			public const int lvOverviewHours = 2131427430;
			
			// aapt resource value: 0x7f0b00da
			public const int lvPdfFiles = 2131427546;
			
			// aapt resource value: 0x7f0b007e
			public const int lvSearchFilters = 2131427454;
			
			// aapt resource value: 0x7f0b0105
			public const int lvTimeObjectSelection = 2131427589;
			
			// aapt resource value: 0x7f0b010b
			public const int ab_logout = 2131427595;
			
			// aapt resource value: 0x7f0b010c
			public const int Menu_Status_ButtonItem = 2131427596;
			
			// aapt resource value: 0x7f0b0062
			public const int nextMonth = 2131427426;
			
			// aapt resource value: 0x7f0b005f
			public const int prevMonth = 2131427423;
			
			// aapt resource value: 0x7f0b0061
			public const int previous = 2131427425;
			
			// aapt resource value: 0x7f0b00dc
			public const int progressBarDownload = 2131427548;
			
			// aapt resource value: 0x7f0b008d
			public const int relativeLayout1 = 2131427469;
			
			// aapt resource value: 0x7f0b007d
			public const int searchNameView = 2131427453;
			
			// aapt resource value: 0x7f0b0089
			public const int SearchTextView = 2131427465;
			
			// aapt resource value: 0x7f0b0021
			public const int textView1 = 2131427361;
			
			// aapt resource value: 0x7f0b006b
			public const int MessageTextView = 2131427435;
			
			// aapt resource value: 0x7f0b006a
			public const int textviewTitle = 2131427434;
			
			// aapt resource value: 0x7f0b0060
			public const int title = 2131427424;
			
			// aapt resource value: 0x7f0b009a
			public const int Footer = 2131427482;
			
			// aapt resource value: 0x7f0b0002
			public const int tvActivity = 2131427330;
			
			// aapt resource value: 0x7f0b00ca
			public const int tvAmountOrderEntry = 2131427530;
			
			// aapt resource value: 0x7f0b0031
			public const int tvBaseUnitAddOrderEntry = 2131427377;
			
			// aapt resource value: 0x7f0b0054
			public const int tvBreakAdvancedRegistration = 2131427412;
			
			// aapt resource value: 0x7f0b00e9
			public const int tvBreakSimpleRegistration = 2131427561;
			
			// aapt resource value: 0x7f0b005b
			public const int tvCalculationSelectionAddProject = 2131427419;
			
			// aapt resource value: 0x7f0b00ff
			public const int tvScoreWaarde = 2131427583;
			
			// aapt resource value: 0x7f0b0049
			public const int tvCustomerAdvancedTimeRegistration = 2131427401;
			
			// aapt resource value: 0x7f0b00e4
			public const int tvCustomerSimpleTimeRegistration = 2131427556;
			
			// aapt resource value: 0x7f0b00cb
			public const int tvDescriptionOrderEntry = 2131427531;
			
			// aapt resource value: 0x7f0b00f6
			public const int tvSubmitted = 2131427574;
			
			// aapt resource value: 0x7f0b003e
			public const int tvGeneralAddProject = 2131427390;
			
			// aapt resource value: 0x7f0b008c
			public const int tvHeader = 2131427468;
			
			// aapt resource value: 0x7f0b0005
			public const int tvHeaderAddCause = 2131427333;
			
			// aapt resource value: 0x7f0b000a
			public const int tvHeaderAddCustomer = 2131427338;
			
			// aapt resource value: 0x7f0b0013
			public const int tvHeaderAddInspectionObject = 2131427347;
			
			// aapt resource value: 0x7f0b001c
			public const int tvHeaderAddInspectionObjectPart = 2131427356;
			
			// aapt resource value: 0x7f0b003b
			public const int tvHeaderAddProject = 2131427387;
			
			// aapt resource value: 0x7f0b0072
			public const int tvHeaderInspection = 2131427442;
			
			// aapt resource value: 0x7f0b0025
			public const int tvHeaderItemResult = 2131427365;
			
			// aapt resource value: 0x7f0b007c
			public const int tvHeaderItemSearch = 2131427452;
			
			// aapt resource value: 0x7f0b0088
			public const int TitleTextView = 2131427464;
			
			// aapt resource value: 0x7f0b009f
			public const int tvHeaderNewOrderEntry = 2131427487;
			
			// aapt resource value: 0x7f0b00b1
			public const int tvHeaderObjectTypeSelection = 2131427505;
			
			// aapt resource value: 0x7f0b00bd
			public const int tvHeaderOrderDelivered = 2131427517;
			
			// aapt resource value: 0x7f0b0020
			public const int tvHeaderOrderDelivery = 2131427360;
			
			// aapt resource value: 0x7f0b00b8
			public const int tvHeaderOrderOverview = 2131427512;
			
			// aapt resource value: 0x7f0b00cf
			public const int tvHeaderOrganisationSelectionFragment = 2131427535;
			
			// aapt resource value: 0x7f0b00d1
			public const int tvHoursHoursOverview = 2131427537;
			
			// aapt resource value: 0x7f0b00e2
			public const int ActivityFragment_ListItem_Text = 2131427554;
			
			// aapt resource value: 0x7f0b0030
			public const int tvItemAddOrderEntry = 2131427376;
			
			// aapt resource value: 0x7f0b0078
			public const int tvItemResultDetail = 2131427448;
			
			// aapt resource value: 0x7f0b0077
			public const int tvItemResultName = 2131427447;
			
			// aapt resource value: 0x7f0b007f
			public const int tvItemsFound = 2131427455;
			
			// aapt resource value: 0x7f0b00b0
			public const int tvObject = 2131427504;
			
			// aapt resource value: 0x7f0b00a9
			public const int tvLabelInspectionListItemValue = 2131427497;
			
			// aapt resource value: 0x7f0b00f2
			public const int tvObjectPart = 2131427570;
			
			// aapt resource value: 0x7f0b00b3
			public const int TextView = 2131427507;
			
			// aapt resource value: 0x7f0b00be
			public const int tvOrdered = 2131427518;
			
			// aapt resource value: 0x7f0b00db
			public const int tvPdfFileName = 2131427547;
			
			// aapt resource value: 0x7f0b00d9
			public const int tvProductInformation = 2131427545;
			
			// aapt resource value: 0x7f0b00fd
			public const int tvProject = 2131427581;
			
			// aapt resource value: 0x7f0b004a
			public const int tvProjectAdvancedTimeRegistration = 2131427402;
			
			// aapt resource value: 0x7f0b00d2
			public const int tvProjectHoursOverview = 2131427538;
			
			// aapt resource value: 0x7f0b00e5
			public const int tvProjectSimpleTimeRegistration = 2131427557;
			
			// aapt resource value: 0x7f0b008f
			public const int tvProvideData = 2131427471;
			
			// aapt resource value: 0x7f0b00fe
			public const int tvInspectionSet = 2131427582;
			
			// aapt resource value: 0x7f0b00df
			public const int tvSearchFilterKey = 2131427551;
			
			// aapt resource value: 0x7f0b00e0
			public const int tvSearchFilterValue = 2131427552;
			
			// aapt resource value: 0x7f0b00f7
			public const int tvNotSubmitted = 2131427575;
			
			// aapt resource value: 0x7f0b0057
			public const int tvTimeEndWorkAdvancedRegistration = 2131427415;
			
			// aapt resource value: 0x7f0b004e
			public const int tvTimeLeaveSimpleRegistration = 2131427406;
			
			// aapt resource value: 0x7f0b0051
			public const int tvTimeStartWorkAdvancedRegistration = 2131427409;
			
			// aapt resource value: 0x7f0b00e7
			public const int tvTimeStartWorkSimpleRegistration = 2131427559;
			
			// aapt resource value: 0x7f0b002b
			public const int tvTitle = 2131427371;
			
			// aapt resource value: 0x7f0b0033
			public const int tvTotalAmount = 2131427379;
			
			// aapt resource value: 0x7f0b00af
			public const int tvType = 2131427503;
			
			// aapt resource value: 0x7f0b00cc
			public const int tvUnitOrderEntry = 2131427532;
			
			// aapt resource value: 0x7f0b0032
			public const int tvVolumeAddOrderEntry = 2131427378;
			
			// aapt resource value: 0x7f0b00cd
			public const int tvVolumeOrderEntry = 2131427533;
			
			// aapt resource value: 0x7f0b0045
			public const int viewTitle = 2131427397;
			
			// aapt resource value: 0x7f0b00d5
			public const int webViewer = 2131427541;
			
			// aapt resource value: 0x7f0b0063
			public const int weekDaysHeader = 2131427427;
			
			// aapt resource value: 0x7f0b010e
			public const int content_frame = 2131427598;
			
			// aapt resource value: 0x7f0b0110
			public const int listViewInspection = 2131427600;
			
			// aapt resource value: 0x7f0b0111
			public const int tvHeaderInspectionListFragment = 2131427601;
			
			// aapt resource value: 0x7f0b0112
			public const int btnAddInspectionListItemValue = 2131427602;
			
			// aapt resource value: 0x7f0b0113
			public const int btnBackInspectionList = 2131427603;
			
			// aapt resource value: 0x7f0b0114
			public const int etQuickSearchInspectionList = 2131427604;
			
			// aapt resource value: 0x7f0b0115
			public const int tvLabelInspectionListItem = 2131427605;
			
			// aapt resource value: 0x7f0b0116
			public const int tvValueInspectionListItem = 2131427606;
			
			// aapt resource value: 0x7f0b0117
			public const int ivEditInspectionListItem = 2131427607;
			
			// aapt resource value: 0x7f0b0118
			public const int menuItemLogout = 2131427608;
			
			// aapt resource value: 0x7f0b0119
			public const int opt_logout = 2131427609;
			
			// aapt resource value: 0x7f0b011a
			public const int btnSynchronizeTab6 = 2131427610;
			
			// aapt resource value: 0x7f0b011b
			public const int btnSynchronizeTab3 = 2131427611;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f030000
			public const int ActivityAtLocation = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int ActivitySwitch = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int AddCause = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int AddCustomer = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int AddInspectionObject = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int AddInspectionObjectPart = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int AddItemDetail = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int Open_OrderEntryLayout = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int AddLicensePlate = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int AddOrderEntryDetail = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int AddProject = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int AdvancedTimeRegistration = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int CalculationSelection = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int calendar = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int calendar_item = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int FragmentEditDialogLayout = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int LicensePlateLayout = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int Inspection = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int ItemResultLayout = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int ItemResultCell = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int ItemSearch = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int LicensePlateSelection = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int list_item = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int ListItemSelectionLayout = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int ListItemSelectionOld = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int Login = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int MenuActivity = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int MenuButton = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int NewLicensePlate = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int NewOrderEntry = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int InspectionListItemValue = 2130903070;
			
			// aapt resource value: 0x7f03001f
			public const int ObjectSelectionLayout = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int ObjectSelectionItem = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int ObjectTypeSelection = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int ListItemLayout = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int OpenOrdersLayout = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int Order = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int OrderDelivered = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int OrderDeliveryLayout = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int OrderEntry = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int OrganisationSelectionFragment = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int OverviewHoursCell = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int PdfViewer = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int ProductInformation = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int ProductInformationCell = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int SearchFilter = 2130903085;
			
			// aapt resource value: 0x7f03002e
			public const int SelectInpectionObject = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int FragmentSimpleDialogLayout = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int ActivityFragment_ListItem = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int SimpleTimeRegistration = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int TabFragment1 = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int TabFragment2 = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int TabFragment3 = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int TabFragment4 = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int TabFragment5 = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int TabFragment6 = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int TimeObjectSelection = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int Fragment_ProjectTypeSelection = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int InspectionListFragment = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int InspectionListItem = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int Main = 2130903100;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Layout() {
			}
		}
		
		public class Menu {
			
			// aapt resource value: 0x7f0a0000
			public const int ActionBarFragment = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int Items = 2131361793;
			
			// aapt resource value: 0x7f0a0002
			public const int menu_general_search = 2131361794;
			
			// aapt resource value: 0x7f0a0003
			public const int Logout = 2131361795;
			
			// aapt resource value: 0x7f0a0004
			public const int globalmenu = 2131361796;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Menu() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f060001
			public const int ApplicationName = 2131099649;
			
			// aapt resource value: 0x7f060000
			public const int Hello = 2131099648;
			
			// aapt resource value: 0x7f060047
			public const int aantalgevonden = 2131099719;
			
			// aapt resource value: 0x7f060074
			public const int aanvang = 2131099764;
			
			// aapt resource value: 0x7f06007c
			public const int activity = 2131099772;
			
			// aapt resource value: 0x7f06001d
			public const int adres = 2131099677;
			
			// aapt resource value: 0x7f060053
			public const int afhalen = 2131099731;
			
			// aapt resource value: 0x7f060073
			public const int amount = 2131099763;
			
			// aapt resource value: 0x7f060002
			public const int app_label = 2131099650;
			
			// aapt resource value: 0x7f060007
			public const int app_name = 2131099655;
			
			// aapt resource value: 0x7f06004b
			public const int artikel = 2131099723;
			
			// aapt resource value: 0x7f06005d
			public const int artikelomschrijving = 2131099741;
			
			// aapt resource value: 0x7f06005e
			public const int basiseenheid = 2131099742;
			
			// aapt resource value: 0x7f060061
			public const int bestel = 2131099745;
			
			// aapt resource value: 0x7f06005a
			public const int besteld = 2131099738;
			
			// aapt resource value: 0x7f06005b
			public const int bestelinformatie = 2131099739;
			
			// aapt resource value: 0x7f060039
			public const int bestellen = 2131099705;
			
			// aapt resource value: 0x7f060059
			public const int bestellinggeplaatst = 2131099737;
			
			// aapt resource value: 0x7f060054
			public const int bezorgen = 2131099732;
			
			// aapt resource value: 0x7f060046
			public const int binnenbuiten = 2131099718;
			
			// aapt resource value: 0x7f060018
			public const int calculation = 2131099672;
			
			// aapt resource value: 0x7f06000d
			public const int cancel = 2131099661;
			
			// aapt resource value: 0x7f060065
			public const int companyaddress = 2131099749;
			
			// aapt resource value: 0x7f06006d
			public const int customer = 2131099757;
			
			// aapt resource value: 0x7f06006b
			public const int dagafsluiten = 2131099755;
			
			// aapt resource value: 0x7f06003d
			public const int eenheid = 2131099709;
			
			// aapt resource value: 0x7f060075
			public const int einde = 2131099765;
			
			// aapt resource value: 0x7f060042
			public const int fabrikant = 2131099714;
			
			// aapt resource value: 0x7f06002f
			public const int fotoakkoord = 2131099695;
			
			// aapt resource value: 0x7f060032
			public const int fotogekoppeld = 2131099698;
			
			// aapt resource value: 0x7f06000a
			public const int fotokiezen = 2131099658;
			
			// aapt resource value: 0x7f060009
			public const int fotomaken = 2131099657;
			
			// aapt resource value: 0x7f060034
			public const int gebrekenscore = 2131099700;
			
			// aapt resource value: 0x7f060037
			public const int gebrekgekoppeld = 2131099703;
			
			// aapt resource value: 0x7f060036
			public const int gebrekscoreis = 2131099702;
			
			// aapt resource value: 0x7f06004c
			public const int geefaantalop = 2131099724;
			
			// aapt resource value: 0x7f06005c
			public const int geefdetailsop = 2131099740;
			
			// aapt resource value: 0x7f060035
			public const int geengebrekgeselecteerd = 2131099701;
			
			// aapt resource value: 0x7f060031
			public const int geenobjectdeelgeselecteerd = 2131099697;
			
			// aapt resource value: 0x7f060011
			public const int gekoppeld = 2131099665;
			
			// aapt resource value: 0x7f060049
			public const int gevondenmaterialen = 2131099721;
			
			// aapt resource value: 0x7f06004f
			public const int hintaantal = 2131099727;
			
			// aapt resource value: 0x7f060006
			public const int hintdomain = 2131099654;
			
			// aapt resource value: 0x7f06004e
			public const int hintinhoud = 2131099726;
			
			// aapt resource value: 0x7f060057
			public const int hintnummer = 2131099735;
			
			// aapt resource value: 0x7f06004d
			public const int hintomschrijving = 2131099725;
			
			// aapt resource value: 0x7f060058
			public const int hintontvanger = 2131099736;
			
			// aapt resource value: 0x7f060005
			public const int hintpassword = 2131099653;
			
			// aapt resource value: 0x7f060048
			public const int hintsearch = 2131099720;
			
			// aapt resource value: 0x7f060050
			public const int hintspecificatie = 2131099728;
			
			// aapt resource value: 0x7f060063
			public const int hintspecificatieskleur = 2131099747;
			
			// aapt resource value: 0x7f060055
			public const int hintstraat = 2131099733;
			
			// aapt resource value: 0x7f060004
			public const int hintusername = 2131099652;
			
			// aapt resource value: 0x7f060056
			public const int hintwoonplaats = 2131099734;
			
			// aapt resource value: 0x7f060078
			public const int illness = 2131099768;
			
			// aapt resource value: 0x7f06003e
			public const int inhoud = 2131099710;
			
			// aapt resource value: 0x7f060003
			public const int inloggen = 2131099651;
			
			// aapt resource value: 0x7f060019
			public const int inside_location = 2131099673;
			
			// aapt resource value: 0x7f060029
			public const int inspectie = 2131099689;
			
			// aapt resource value: 0x7f060033
			public const int inspectiestarten = 2131099699;
			
			// aapt resource value: 0x7f060017
			public const int invoeren = 2131099671;
			
			// aapt resource value: 0x7f06007e
			public const int itemregistration = 2131099774;
			
			// aapt resource value: 0x7f06000f
			public const int kiesproject = 2131099663;
			
			// aapt resource value: 0x7f060014
			public const int klaar = 2131099668;
			
			// aapt resource value: 0x7f060043
			public const int leverancier = 2131099715;
			
			// aapt resource value: 0x7f06007a
			public const int licenseplate = 2131099770;
			
			// aapt resource value: 0x7f060040
			public const int materiaalzoeken = 2131099712;
			
			// aapt resource value: 0x7f060008
			public const int menu = 2131099656;
			
			// aapt resource value: 0x7f06001c
			public const int naam = 2131099676;
			
			// aapt resource value: 0x7f06004a
			public const int nieuweartikelregel = 2131099722;
			
			// aapt resource value: 0x7f06001b
			public const int nieuweklant = 2131099675;
			
			// aapt resource value: 0x7f060023
			public const int nieuwobjectdeel = 2131099683;
			
			// aapt resource value: 0x7f060024
			public const int nieuwproject = 2131099684;
			
			// aapt resource value: 0x7f060067
			public const int nogeenfoto = 2131099751;
			
			// aapt resource value: 0x7f06001f
			public const int nummer = 2131099679;
			
			// aapt resource value: 0x7f06002d
			public const int @object = 2131099693;
			
			// aapt resource value: 0x7f060030
			public const int objectinfo = 2131099696;
			
			// aapt resource value: 0x7f06002b
			public const int objectitem = 2131099691;
			
			// aapt resource value: 0x7f060022
			public const int objecttype = 2131099682;
			
			// aapt resource value: 0x7f060045
			public const int ondergrond = 2131099717;
			
			// aapt resource value: 0x7f06003a
			public const int openstaandebestellingen = 2131099706;
			
			// aapt resource value: 0x7f060015
			public const int opslaan = 2131099669;
			
			// aapt resource value: 0x7f060060
			public const int order = 2131099744;
			
			// aapt resource value: 0x7f060025
			public const int organisatie = 2131099685;
			
			// aapt resource value: 0x7f06002e
			public const int organisatieselecteren = 2131099694;
			
			// aapt resource value: 0x7f06001a
			public const int outside_location = 2131099674;
			
			// aapt resource value: 0x7f06003c
			public const int overzichtbestelling = 2131099708;
			
			// aapt resource value: 0x7f06006c
			public const int overzichturen = 2131099756;
			
			// aapt resource value: 0x7f060041
			public const int paintnonpaint = 2131099713;
			
			// aapt resource value: 0x7f060072
			public const int pause = 2131099762;
			
			// aapt resource value: 0x7f060021
			public const int plaats = 2131099681;
			
			// aapt resource value: 0x7f060020
			public const int postcode = 2131099680;
			
			// aapt resource value: 0x7f060062
			public const int productinformation = 2131099746;
			
			// aapt resource value: 0x7f060026
			public const int projectsoort = 2131099686;
			
			// aapt resource value: 0x7f060064
			public const int receiver = 2131099748;
			
			// aapt resource value: 0x7f060069
			public const int registreeropproject = 2131099753;
			
			// aapt resource value: 0x7f06005f
			public const int reset = 2131099743;
			
			// aapt resource value: 0x7f06007f
			public const int search = 2131099775;
			
			// aapt resource value: 0x7f06007d
			public const int select = 2131099773;
			
			// aapt resource value: 0x7f06002a
			public const int selecteer = 2131099690;
			
			// aapt resource value: 0x7f060052
			public const int selecteerbezorgmethode = 2131099730;
			
			// aapt resource value: 0x7f06007b
			public const int selectlicenseplate = 2131099771;
			
			// aapt resource value: 0x7f060080
			public const int simpledialogbutton_cancel = 2131099776;
			
			// aapt resource value: 0x7f060081
			public const int simpledialogbutton_confirm = 2131099777;
			
			// aapt resource value: 0x7f060077
			public const int specialleave = 2131099767;
			
			// aapt resource value: 0x7f060051
			public const int specificatiekleur = 2131099729;
			
			// aapt resource value: 0x7f060013
			public const int startinspectie = 2131099667;
			
			// aapt resource value: 0x7f06001e
			public const int straatnaam = 2131099678;
			
			// aapt resource value: 0x7f060010
			public const int synchroniseernu = 2131099664;
			
			// aapt resource value: 0x7f06000b
			public const int synchroniseren = 2131099659;
			
			// aapt resource value: 0x7f060016
			public const int terug = 2131099670;
			
			// aapt resource value: 0x7f060068
			public const int tijdregistreren = 2131099752;
			
			// aapt resource value: 0x7f06006a
			public const int tijdregistrerenlowercase = 2131099754;
			
			// aapt resource value: 0x7f060071
			public const int timeendwork = 2131099761;
			
			// aapt resource value: 0x7f06006f
			public const int timeleave = 2131099759;
			
			// aapt resource value: 0x7f060076
			public const int timeoff = 2131099766;
			
			// aapt resource value: 0x7f060070
			public const int timestartwork = 2131099760;
			
			// aapt resource value: 0x7f060066
			public const int toevoegen = 2131099750;
			
			// aapt resource value: 0x7f060079
			public const int toon = 2131099769;
			
			// aapt resource value: 0x7f06002c
			public const int type = 2131099692;
			
			// aapt resource value: 0x7f06000c
			public const int verder = 2131099660;
			
			// aapt resource value: 0x7f060044
			public const int verpakking = 2131099716;
			
			// aapt resource value: 0x7f06003b
			public const int verzend = 2131099707;
			
			// aapt resource value: 0x7f060038
			public const int voegtoe = 2131099704;
			
			// aapt resource value: 0x7f060012
			public const int vraagstartinspectie = 2131099666;
			
			// aapt resource value: 0x7f060027
			public const int vulbedragin = 2131099687;
			
			// aapt resource value: 0x7f060028
			public const int vulnummerin = 2131099688;
			
			// aapt resource value: 0x7f06000e
			public const int wijzigen = 2131099662;
			
			// aapt resource value: 0x7f06006e
			public const int workorder = 2131099758;
			
			// aapt resource value: 0x7f06003f
			public const int zoek = 2131099711;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f090004
			public const int backgroundview = 2131296260;
			
			// aapt resource value: 0x7f090006
			public const int button = 2131296262;
			
			// aapt resource value: 0x7f090008
			public const int button_right = 2131296264;
			
			// aapt resource value: 0x7f090007
			public const int buttonlarge = 2131296263;
			
			// aapt resource value: 0x7f090005
			public const int buttonlistitem = 2131296261;
			
			// aapt resource value: 0x7f090000
			public const int customactionbartheme = 2131296256;
			
			// aapt resource value: 0x7f090009
			public const int divider = 2131296265;
			
			// aapt resource value: 0x7f09000a
			public const int divider_extramargin = 2131296266;
			
			// aapt resource value: 0x7f090021
			public const int editdialog_edittext = 2131296289;
			
			// aapt resource value: 0x7f09000b
			public const int edittext = 2131296267;
			
			// aapt resource value: 0x7f09000d
			public const int edittext_extrapadding = 2131296269;
			
			// aapt resource value: 0x7f09000c
			public const int edittext_oneline = 2131296268;
			
			// aapt resource value: 0x7f09000e
			public const int header = 2131296270;
			
			// aapt resource value: 0x7f09000f
			public const int layout = 2131296271;
			
			// aapt resource value: 0x7f090010
			public const int layout_horizontal = 2131296272;
			
			// aapt resource value: 0x7f090011
			public const int layout_vertical = 2131296273;
			
			// aapt resource value: 0x7f090012
			public const int listview = 2131296274;
			
			// aapt resource value: 0x7f090013
			public const int listview_general = 2131296275;
			
			// aapt resource value: 0x7f090001
			public const int myactionbar = 2131296257;
			
			// aapt resource value: 0x7f090003
			public const int myactionbar_menutextstyle = 2131296259;
			
			// aapt resource value: 0x7f090002
			public const int myactionbar_titletextstyle = 2131296258;
			
			// aapt resource value: 0x7f09001f
			public const int simpledialog_button = 2131296287;
			
			// aapt resource value: 0x7f090020
			public const int simpledialog_button_confirm = 2131296288;
			
			// aapt resource value: 0x7f09001c
			public const int simpledialog_divider = 2131296284;
			
			// aapt resource value: 0x7f09001b
			public const int simpledialog_layout = 2131296283;
			
			// aapt resource value: 0x7f09001e
			public const int simpledialog_message = 2131296286;
			
			// aapt resource value: 0x7f09001d
			public const int simpledialog_title = 2131296285;
			
			// aapt resource value: 0x7f090014
			public const int spacing = 2131296276;
			
			// aapt resource value: 0x7f090015
			public const int spacing_large = 2131296277;
			
			// aapt resource value: 0x7f090022
			public const int tabviewbutton = 2131296290;
			
			// aapt resource value: 0x7f090023
			public const int tabviewbutton_active = 2131296291;
			
			// aapt resource value: 0x7f090024
			public const int tabviewbutton_inactive = 2131296292;
			
			// aapt resource value: 0x7f090016
			public const int textview = 2131296278;
			
			// aapt resource value: 0x7f090025
			public const int textview_artikelomschrijving = 2131296293;
			
			// aapt resource value: 0x7f090017
			public const int textview_general = 2131296279;
			
			// aapt resource value: 0x7f090018
			public const int textview_general_extrapadding = 2131296280;
			
			// aapt resource value: 0x7f090019
			public const int textview_label = 2131296281;
			
			// aapt resource value: 0x7f09001a
			public const int textview_label_oneline = 2131296282;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Style() {
			}
		}
		
		public class Xml {
			
			// aapt resource value: 0x7f050000
			public const int searchable = 2131034112;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
