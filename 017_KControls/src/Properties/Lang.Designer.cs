//------------------------------------------------------------------------------
// 强类型资源类：Lang.resx 中每个名称一个静态属性
//------------------------------------------------------------------------------

namespace K.Controls.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// 界面文字（Lang.resx）
    /// </summary>
    public class Lang
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Lang()
        {
        }

        /// <summary>
        /// 资源管理器
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("K.Controls.Properties.Lang", typeof(Lang).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 当前语言，为空时跟随界面线程
        /// </summary>
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string bt_add_preset_item
        {
            get { return ResourceManager.GetString("bt_add_preset_item", resourceCulture); }
        }

        public static string bt_adjust_date
        {
            get { return ResourceManager.GetString("bt_adjust_date", resourceCulture); }
        }

        public static string bt_already_given_away
        {
            get { return ResourceManager.GetString("bt_already_given_away", resourceCulture); }
        }

        public static string bt_back
        {
            get { return ResourceManager.GetString("bt_back", resourceCulture); }
        }

        public static string bt_bar_code
        {
            get { return ResourceManager.GetString("bt_bar_code", resourceCulture); }
        }

        public static string bt_business_settings
        {
            get { return ResourceManager.GetString("bt_business_settings", resourceCulture); }
        }

        public static string bt_buy
        {
            get { return ResourceManager.GetString("bt_buy", resourceCulture); }
        }

        public static string bt_cancel
        {
            get { return ResourceManager.GetString("bt_cancel", resourceCulture); }
        }

        public static string bt_cancel_operation
        {
            get { return ResourceManager.GetString("bt_cancel_operation", resourceCulture); }
        }

        public static string bt_cancel_payment
        {
            get { return ResourceManager.GetString("bt_cancel_payment", resourceCulture); }
        }

        public static string bt_cancel_preset_products
        {
            get { return ResourceManager.GetString("bt_cancel_preset_products", resourceCulture); }
        }

        public static string bt_cancel_recharge
        {
            get { return ResourceManager.GetString("bt_cancel_recharge", resourceCulture); }
        }

        public static string bt_cancel_refund
        {
            get { return ResourceManager.GetString("bt_cancel_refund", resourceCulture); }
        }

        public static string bt_cancel_s
        {
            get { return ResourceManager.GetString("bt_cancel_s", resourceCulture); }
        }

        public static string bt_cancelexit
        {
            get { return ResourceManager.GetString("bt_cancelexit", resourceCulture); }
        }

        public static string bt_cash_change
        {
            get { return ResourceManager.GetString("bt_cash_change", resourceCulture); }
        }

        public static string bt_cash_register_scale
        {
            get { return ResourceManager.GetString("bt_cash_register_scale", resourceCulture); }
        }

        public static string bt_cashbox
        {
            get { return ResourceManager.GetString("bt_cashbox", resourceCulture); }
        }

        public static string bt_change_qty
        {
            get { return ResourceManager.GetString("bt_change_qty", resourceCulture); }
        }

        public static string bt_check_stock
        {
            get { return ResourceManager.GetString("bt_check_stock", resourceCulture); }
        }

        public static string bt_close_print
        {
            get { return ResourceManager.GetString("bt_close_print", resourceCulture); }
        }

        public static string bt_confirm
        {
            get { return ResourceManager.GetString("bt_confirm", resourceCulture); }
        }

        public static string bt_confirm_Integral_dump
        {
            get { return ResourceManager.GetString("bt_confirm_Integral_dump", resourceCulture); }
        }

        public static string bt_confirm_gift
        {
            get { return ResourceManager.GetString("bt_confirm_gift", resourceCulture); }
        }

        public static string bt_confirm_modification
        {
            get { return ResourceManager.GetString("bt_confirm_modification", resourceCulture); }
        }

        public static string bt_confirm_recharge
        {
            get { return ResourceManager.GetString("bt_confirm_recharge", resourceCulture); }
        }

        public static string bt_confirm_replace
        {
            get { return ResourceManager.GetString("bt_confirm_replace", resourceCulture); }
        }

        public static string bt_confirmed_card_change
        {
            get { return ResourceManager.GetString("bt_confirmed_card_change", resourceCulture); }
        }

        public static string bt_continue_cash
        {
            get { return ResourceManager.GetString("bt_continue_cash", resourceCulture); }
        }

        public static string bt_continue_operation
        {
            get { return ResourceManager.GetString("bt_continue_operation", resourceCulture); }
        }

        public static string bt_credits_exchange
        {
            get { return ResourceManager.GetString("bt_credits_exchange", resourceCulture); }
        }

        public static string bt_delete_whole_order
        {
            get { return ResourceManager.GetString("bt_delete_whole_order", resourceCulture); }
        }

        public static string bt_details
        {
            get { return ResourceManager.GetString("bt_details", resourceCulture); }
        }

        public static string bt_discerning_recommendation
        {
            get { return ResourceManager.GetString("bt_discerning_recommendation", resourceCulture); }
        }

        public static string bt_do_not_save
        {
            get { return ResourceManager.GetString("bt_do_not_save", resourceCulture); }
        }

        public static string bt_drive_print
        {
            get { return ResourceManager.GetString("bt_drive_print", resourceCulture); }
        }

        public static string bt_enable_printing
        {
            get { return ResourceManager.GetString("bt_enable_printing", resourceCulture); }
        }

        public static string bt_exchange
        {
            get { return ResourceManager.GetString("bt_exchange", resourceCulture); }
        }

        public static string bt_finish_inventory
        {
            get { return ResourceManager.GetString("bt_finish_inventory", resourceCulture); }
        }

        public static string bt_gift
        {
            get { return ResourceManager.GetString("bt_gift", resourceCulture); }
        }

        public static string bt_go_save
        {
            get { return ResourceManager.GetString("bt_go_save", resourceCulture); }
        }

        public static string bt_go_to_recharge
        {
            get { return ResourceManager.GetString("bt_go_to_recharge", resourceCulture); }
        }

        public static string bt_go_to_refund
        {
            get { return ResourceManager.GetString("bt_go_to_refund", resourceCulture); }
        }

        public static string bt_go_to_settings
        {
            get { return ResourceManager.GetString("bt_go_to_settings", resourceCulture); }
        }

        public static string bt_immediate_renewal
        {
            get { return ResourceManager.GetString("bt_immediate_renewal", resourceCulture); }
        }

        public static string bt_instruction_print
        {
            get { return ResourceManager.GetString("bt_instruction_print", resourceCulture); }
        }

        public static string bt_keep_reminding
        {
            get { return ResourceManager.GetString("bt_keep_reminding", resourceCulture); }
        }

        public static string bt_liberal
        {
            get { return ResourceManager.GetString("bt_liberal", resourceCulture); }
        }

        public static string bt_log_in_again
        {
            get { return ResourceManager.GetString("bt_log_in_again", resourceCulture); }
        }

        public static string bt_member_backcharging
        {
            get { return ResourceManager.GetString("bt_member_backcharging", resourceCulture); }
        }

        public static string bt_more
        {
            get { return ResourceManager.GetString("bt_more", resourceCulture); }
        }

        public static string bt_no
        {
            get { return ResourceManager.GetString("bt_no", resourceCulture); }
        }

        public static string bt_no_more_reminders
        {
            get { return ResourceManager.GetString("bt_no_more_reminders", resourceCulture); }
        }

        public static string bt_not_print
        {
            get { return ResourceManager.GetString("bt_not_print", resourceCulture); }
        }

        public static string bt_not_recharge
        {
            get { return ResourceManager.GetString("bt_not_recharge", resourceCulture); }
        }

        public static string bt_ok
        {
            get { return ResourceManager.GetString("bt_ok", resourceCulture); }
        }

        public static string bt_okexit
        {
            get { return ResourceManager.GetString("bt_okexit", resourceCulture); }
        }

        public static string bt_open_immediately
        {
            get { return ResourceManager.GetString("bt_open_immediately", resourceCulture); }
        }

        public static string bt_out_edit
        {
            get { return ResourceManager.GetString("bt_out_edit", resourceCulture); }
        }

        public static string bt_press_payment
        {
            get { return ResourceManager.GetString("bt_press_payment", resourceCulture); }
        }

        public static string bt_pricing_scale
        {
            get { return ResourceManager.GetString("bt_pricing_scale", resourceCulture); }
        }

        public static string bt_print
        {
            get { return ResourceManager.GetString("bt_print", resourceCulture); }
        }

        public static string bt_print_setting
        {
            get { return ResourceManager.GetString("bt_print_setting", resourceCulture); }
        }

        public static string bt_qr_code
        {
            get { return ResourceManager.GetString("bt_qr_code", resourceCulture); }
        }

        public static string bt_query_again
        {
            get { return ResourceManager.GetString("bt_query_again", resourceCulture); }
        }

        public static string bt_redemption
        {
            get { return ResourceManager.GetString("bt_redemption", resourceCulture); }
        }

        public static string bt_register_continue
        {
            get { return ResourceManager.GetString("bt_register_continue", resourceCulture); }
        }

        public static string bt_replaced
        {
            get { return ResourceManager.GetString("bt_replaced", resourceCulture); }
        }

        public static string bt_reprint
        {
            get { return ResourceManager.GetString("bt_reprint", resourceCulture); }
        }

        public static string bt_reprint_ticket
        {
            get { return ResourceManager.GetString("bt_reprint_ticket", resourceCulture); }
        }

        public static string bt_reset
        {
            get { return ResourceManager.GetString("bt_reset", resourceCulture); }
        }

        public static string bt_resubmit
        {
            get { return ResourceManager.GetString("bt_resubmit", resourceCulture); }
        }

        public static string bt_return_goods
        {
            get { return ResourceManager.GetString("bt_return_goods", resourceCulture); }
        }

        public static string bt_return_only_card
        {
            get { return ResourceManager.GetString("bt_return_only_card", resourceCulture); }
        }

        public static string bt_save
        {
            get { return ResourceManager.GetString("bt_save", resourceCulture); }
        }

        public static string bt_set_a_password
        {
            get { return ResourceManager.GetString("bt_set_a_password", resourceCulture); }
        }

        public static string bt_set_as_default_category
        {
            get { return ResourceManager.GetString("bt_set_as_default_category", resourceCulture); }
        }

        public static string bt_set_shortcut_items
        {
            get { return ResourceManager.GetString("bt_set_shortcut_items", resourceCulture); }
        }

        public static string bt_settlement
        {
            get { return ResourceManager.GetString("bt_settlement", resourceCulture); }
        }

        public static string bt_shop_assistant
        {
            get { return ResourceManager.GetString("bt_shop_assistant", resourceCulture); }
        }

        public static string bt_smart_query
        {
            get { return ResourceManager.GetString("bt_smart_query", resourceCulture); }
        }

        public static string bt_sure_payment
        {
            get { return ResourceManager.GetString("bt_sure_payment", resourceCulture); }
        }

        public static string bt_sure_refund
        {
            get { return ResourceManager.GetString("bt_sure_refund", resourceCulture); }
        }

        public static string bt_take_order
        {
            get { return ResourceManager.GetString("bt_take_order", resourceCulture); }
        }

        public static string bt_ticket
        {
            get { return ResourceManager.GetString("bt_ticket", resourceCulture); }
        }

        public static string bt_to_authorize
        {
            get { return ResourceManager.GetString("bt_to_authorize", resourceCulture); }
        }

        public static string bt_undefault_class
        {
            get { return ResourceManager.GetString("bt_undefault_class", resourceCulture); }
        }

        public static string bt_understand
        {
            get { return ResourceManager.GetString("bt_understand", resourceCulture); }
        }

        public static string bt_use
        {
            get { return ResourceManager.GetString("bt_use", resourceCulture); }
        }

        public static string bt_use_recommended_scheme
        {
            get { return ResourceManager.GetString("bt_use_recommended_scheme", resourceCulture); }
        }

        public static string bt_yes
        {
            get { return ResourceManager.GetString("bt_yes", resourceCulture); }
        }

        public static string btn_cancel
        {
            get { return ResourceManager.GetString("btn_cancel", resourceCulture); }
        }

        public static string label_50mm_26characters
        {
            get { return ResourceManager.GetString("label_50mm_26characters", resourceCulture); }
        }

        public static string label_58mm_30characters
        {
            get { return ResourceManager.GetString("label_58mm_30characters", resourceCulture); }
        }

        public static string label_Integral_dump
        {
            get { return ResourceManager.GetString("label_Integral_dump", resourceCulture); }
        }

        public static string label_Offline
        {
            get { return ResourceManager.GetString("label_Offline", resourceCulture); }
        }

        public static string label_actual_refund
        {
            get { return ResourceManager.GetString("label_actual_refund", resourceCulture); }
        }

        public static string label_actual_refunded_amount
        {
            get { return ResourceManager.GetString("label_actual_refunded_amount", resourceCulture); }
        }

        public static string label_add_integral
        {
            get { return ResourceManager.GetString("label_add_integral", resourceCulture); }
        }

        public static string label_add_preset_goods
        {
            get { return ResourceManager.GetString("label_add_preset_goods", resourceCulture); }
        }

        public static string label_add_to_cart
        {
            get { return ResourceManager.GetString("label_add_to_cart", resourceCulture); }
        }

        public static string label_addfail
        {
            get { return ResourceManager.GetString("label_addfail", resourceCulture); }
        }

        public static string label_andstr
        {
            get { return ResourceManager.GetString("label_andstr", resourceCulture); }
        }

        public static string label_anonymous_member_opens_card
        {
            get { return ResourceManager.GetString("label_anonymous_member_opens_card", resourceCulture); }
        }

        public static string label_app_out
        {
            get { return ResourceManager.GetString("label_app_out", resourceCulture); }
        }

        public static string label_backtrack
        {
            get { return ResourceManager.GetString("label_backtrack", resourceCulture); }
        }

        public static string label_barcode_name_combination_print
        {
            get { return ResourceManager.GetString("label_barcode_name_combination_print", resourceCulture); }
        }

        public static string label_batch_inventory
        {
            get { return ResourceManager.GetString("label_batch_inventory", resourceCulture); }
        }

        public static string label_billing_remarks
        {
            get { return ResourceManager.GetString("label_billing_remarks", resourceCulture); }
        }

        public static string label_box_selection
        {
            get { return ResourceManager.GetString("label_box_selection", resourceCulture); }
        }

        public static string label_by_commodity
        {
            get { return ResourceManager.GetString("label_by_commodity", resourceCulture); }
        }

        public static string label_cancel_discount
        {
            get { return ResourceManager.GetString("label_cancel_discount", resourceCulture); }
        }

        public static string label_card_number
        {
            get { return ResourceManager.GetString("label_card_number", resourceCulture); }
        }

        public static string label_card_return_details
        {
            get { return ResourceManager.GetString("label_card_return_details", resourceCulture); }
        }

        public static string label_change_card
        {
            get { return ResourceManager.GetString("label_change_card", resourceCulture); }
        }

        public static string label_change_password
        {
            get { return ResourceManager.GetString("label_change_password", resourceCulture); }
        }

        public static string label_change_the_POS_machine_code
        {
            get { return ResourceManager.GetString("label_change_the_POS_machine_code", resourceCulture); }
        }

        public static string label_channel_occupancy
        {
            get { return ResourceManager.GetString("label_channel_occupancy", resourceCulture); }
        }

        public static string label_code_name_combination_print
        {
            get { return ResourceManager.GetString("label_code_name_combination_print", resourceCulture); }
        }

        public static string label_collection_anomaly
        {
            get { return ResourceManager.GetString("label_collection_anomaly", resourceCulture); }
        }

        public static string label_columns
        {
            get { return ResourceManager.GetString("label_columns", resourceCulture); }
        }

        public static string label_commit_fail
        {
            get { return ResourceManager.GetString("label_commit_fail", resourceCulture); }
        }

        public static string label_commodity_exchange
        {
            get { return ResourceManager.GetString("label_commodity_exchange", resourceCulture); }
        }

        public static string label_commodity_gift
        {
            get { return ResourceManager.GetString("label_commodity_gift", resourceCulture); }
        }

        public static string label_commodity_inventory_
        {
            get { return ResourceManager.GetString("label_commodity_inventory_", resourceCulture); }
        }

        public static string label_complimentary_price
        {
            get { return ResourceManager.GetString("label_complimentary_price", resourceCulture); }
        }

        public static string label_copyupdateerror
        {
            get { return ResourceManager.GetString("label_copyupdateerror", resourceCulture); }
        }

        public static string label_copyupdatesuccessful
        {
            get { return ResourceManager.GetString("label_copyupdatesuccessful", resourceCulture); }
        }

        public static string label_currency_of_change
        {
            get { return ResourceManager.GetString("label_currency_of_change", resourceCulture); }
        }

        public static string label_current_amt
        {
            get { return ResourceManager.GetString("label_current_amt", resourceCulture); }
        }

        public static string label_current_price
        {
            get { return ResourceManager.GetString("label_current_price", resourceCulture); }
        }

        public static string label_current_qty
        {
            get { return ResourceManager.GetString("label_current_qty", resourceCulture); }
        }

        public static string label_custom_refund
        {
            get { return ResourceManager.GetString("label_custom_refund", resourceCulture); }
        }

        public static string label_daily
        {
            get { return ResourceManager.GetString("label_daily", resourceCulture); }
        }

        public static string label_dark_blue
        {
            get { return ResourceManager.GetString("label_dark_blue", resourceCulture); }
        }

        public static string label_days_on_average
        {
            get { return ResourceManager.GetString("label_days_on_average", resourceCulture); }
        }

        public static string label_debit_receipt
        {
            get { return ResourceManager.GetString("label_debit_receipt", resourceCulture); }
        }

        public static string label_delete_reminder
        {
            get { return ResourceManager.GetString("label_delete_reminder", resourceCulture); }
        }

        public static string label_departure_during_shift
        {
            get { return ResourceManager.GetString("label_departure_during_shift", resourceCulture); }
        }

        public static string label_desk
        {
            get { return ResourceManager.GetString("label_desk", resourceCulture); }
        }

        public static string label_discount
        {
            get { return ResourceManager.GetString("label_discount", resourceCulture); }
        }

        public static string label_discount_fail
        {
            get { return ResourceManager.GetString("label_discount_fail", resourceCulture); }
        }

        public static string label_duty
        {
            get { return ResourceManager.GetString("label_duty", resourceCulture); }
        }

        public static string label_exchange_for_cash
        {
            get { return ResourceManager.GetString("label_exchange_for_cash", resourceCulture); }
        }

        public static string label_exchange_good
        {
            get { return ResourceManager.GetString("label_exchange_good", resourceCulture); }
        }

        public static string label_exchange_inquiry
        {
            get { return ResourceManager.GetString("label_exchange_inquiry", resourceCulture); }
        }

        public static string label_exchangeable_qty
        {
            get { return ResourceManager.GetString("label_exchangeable_qty", resourceCulture); }
        }

        public static string label_exit_app
        {
            get { return ResourceManager.GetString("label_exit_app", resourceCulture); }
        }

        public static string label_exit_system
        {
            get { return ResourceManager.GetString("label_exit_system", resourceCulture); }
        }

        public static string label_exitrefundmode
        {
            get { return ResourceManager.GetString("label_exitrefundmode", resourceCulture); }
        }

        public static string label_expenditure
        {
            get { return ResourceManager.GetString("label_expenditure", resourceCulture); }
        }

        public static string label_failure_to_reprice
        {
            get { return ResourceManager.GetString("label_failure_to_reprice", resourceCulture); }
        }

        public static string label_favorable
        {
            get { return ResourceManager.GetString("label_favorable", resourceCulture); }
        }

        public static string label_friday
        {
            get { return ResourceManager.GetString("label_friday", resourceCulture); }
        }

        public static string label_full_order_discount
        {
            get { return ResourceManager.GetString("label_full_order_discount", resourceCulture); }
        }

        public static string label_gift_certificate
        {
            get { return ResourceManager.GetString("label_gift_certificate", resourceCulture); }
        }

        public static string label_gift_fail
        {
            get { return ResourceManager.GetString("label_gift_fail", resourceCulture); }
        }

        public static string label_go_to_cashier
        {
            get { return ResourceManager.GetString("label_go_to_cashier", resourceCulture); }
        }

        public static string label_grade_selection
        {
            get { return ResourceManager.GetString("label_grade_selection", resourceCulture); }
        }

        public static string label_hand_card_number_switch
        {
            get { return ResourceManager.GetString("label_hand_card_number_switch", resourceCulture); }
        }

        public static string label_hot_key_goods
        {
            get { return ResourceManager.GetString("label_hot_key_goods", resourceCulture); }
        }

        public static string label_identity_logout
        {
            get { return ResourceManager.GetString("label_identity_logout", resourceCulture); }
        }

        public static string label_income
        {
            get { return ResourceManager.GetString("label_income", resourceCulture); }
        }

        public static string label_increased
        {
            get { return ResourceManager.GetString("label_increased", resourceCulture); }
        }

        public static string label_initial_password
        {
            get { return ResourceManager.GetString("label_initial_password", resourceCulture); }
        }

        public static string label_initinfo
        {
            get { return ResourceManager.GetString("label_initinfo", resourceCulture); }
        }

        public static string label_input_code
        {
            get { return ResourceManager.GetString("label_input_code", resourceCulture); }
        }

        public static string label_inputgoodsfail
        {
            get { return ResourceManager.GetString("label_inputgoodsfail", resourceCulture); }
        }

        public static string label_integral_increase_or_decrease
        {
            get { return ResourceManager.GetString("label_integral_increase_or_decrease", resourceCulture); }
        }

        public static string label_inventory_sheet_no_
        {
            get { return ResourceManager.GetString("label_inventory_sheet_no_", resourceCulture); }
        }

        public static string label_item_discount
        {
            get { return ResourceManager.GetString("label_item_discount", resourceCulture); }
        }

        public static string label_ji
        {
            get { return ResourceManager.GetString("label_ji", resourceCulture); }
        }

        public static string label_keyboard_only_mode
        {
            get { return ResourceManager.GetString("label_keyboard_only_mode", resourceCulture); }
        }

        public static string label_loadsetting
        {
            get { return ResourceManager.GetString("label_loadsetting", resourceCulture); }
        }

        public static string label_login_fail
        {
            get { return ResourceManager.GetString("label_login_fail", resourceCulture); }
        }

        public static string label_login_warning
        {
            get { return ResourceManager.GetString("label_login_warning", resourceCulture); }
        }

        public static string label_meituan
        {
            get { return ResourceManager.GetString("label_meituan", resourceCulture); }
        }

        public static string label_member_birthday
        {
            get { return ResourceManager.GetString("label_member_birthday", resourceCulture); }
        }

        public static string label_member_consumption_statement
        {
            get { return ResourceManager.GetString("label_member_consumption_statement", resourceCulture); }
        }

        public static string label_member_payment
        {
            get { return ResourceManager.GetString("label_member_payment", resourceCulture); }
        }

        public static string label_member_recharge
        {
            get { return ResourceManager.GetString("label_member_recharge", resourceCulture); }
        }

        public static string label_member_search
        {
            get { return ResourceManager.GetString("label_member_search", resourceCulture); }
        }

        public static string label_membership_cls
        {
            get { return ResourceManager.GetString("label_membership_cls", resourceCulture); }
        }

        public static string label_mixed_mode
        {
            get { return ResourceManager.GetString("label_mixed_mode", resourceCulture); }
        }

        public static string label_modify_member_information
        {
            get { return ResourceManager.GetString("label_modify_member_information", resourceCulture); }
        }

        public static string label_modify_suc
        {
            get { return ResourceManager.GetString("label_modify_suc", resourceCulture); }
        }

        public static string label_modifynum_no_scan
        {
            get { return ResourceManager.GetString("label_modifynum_no_scan", resourceCulture); }
        }

        public static string label_monday
        {
            get { return ResourceManager.GetString("label_monday", resourceCulture); }
        }

        public static string label_months_on_average
        {
            get { return ResourceManager.GetString("label_months_on_average", resourceCulture); }
        }

        public static string label_moretemplates
        {
            get { return ResourceManager.GetString("label_moretemplates", resourceCulture); }
        }

        public static string label_multi_currency
        {
            get { return ResourceManager.GetString("label_multi_currency", resourceCulture); }
        }

        public static string label_net_weight_jin
        {
            get { return ResourceManager.GetString("label_net_weight_jin", resourceCulture); }
        }

        public static string label_net_weight_kg
        {
            get { return ResourceManager.GetString("label_net_weight_kg", resourceCulture); }
        }

        public static string label_new_member
        {
            get { return ResourceManager.GetString("label_new_member", resourceCulture); }
        }

        public static string label_new_member_opens_card
        {
            get { return ResourceManager.GetString("label_new_member_opens_card", resourceCulture); }
        }

        public static string label_newupdate_verifying
        {
            get { return ResourceManager.GetString("label_newupdate_verifying", resourceCulture); }
        }

        public static string label_no
        {
            get { return ResourceManager.GetString("label_no", resourceCulture); }
        }

        public static string label_no_coupon
        {
            get { return ResourceManager.GetString("label_no_coupon", resourceCulture); }
        }

        public static string label_none
        {
            get { return ResourceManager.GetString("label_none", resourceCulture); }
        }

        public static string label_nonuse
        {
            get { return ResourceManager.GetString("label_nonuse", resourceCulture); }
        }

        public static string label_num_isnumber
        {
            get { return ResourceManager.GetString("label_num_isnumber", resourceCulture); }
        }

        public static string label_num_no_decimal
        {
            get { return ResourceManager.GetString("label_num_no_decimal", resourceCulture); }
        }

        public static string label_num_null
        {
            get { return ResourceManager.GetString("label_num_null", resourceCulture); }
        }

        public static string label_num_null_inputnumber
        {
            get { return ResourceManager.GetString("label_num_null_inputnumber", resourceCulture); }
        }

        public static string label_old_password
        {
            get { return ResourceManager.GetString("label_old_password", resourceCulture); }
        }

        public static string label_online
        {
            get { return ResourceManager.GetString("label_online", resourceCulture); }
        }

        public static string label_only_practice_no_cash_register
        {
            get { return ResourceManager.GetString("label_only_practice_no_cash_register", resourceCulture); }
        }

        public static string label_open_a_paid_membership
        {
            get { return ResourceManager.GetString("label_open_a_paid_membership", resourceCulture); }
        }

        public static string label_open_cash_box
        {
            get { return ResourceManager.GetString("label_open_cash_box", resourceCulture); }
        }

        public static string label_open_member_card
        {
            get { return ResourceManager.GetString("label_open_member_card", resourceCulture); }
        }

        public static string label_operate
        {
            get { return ResourceManager.GetString("label_operate", resourceCulture); }
        }

        public static string label_operate_reminder
        {
            get { return ResourceManager.GetString("label_operate_reminder", resourceCulture); }
        }

        public static string label_operation_instruction
        {
            get { return ResourceManager.GetString("label_operation_instruction", resourceCulture); }
        }

        public static string label_order_number_membership_time
        {
            get { return ResourceManager.GetString("label_order_number_membership_time", resourceCulture); }
        }

        public static string label_order_number_time
        {
            get { return ResourceManager.GetString("label_order_number_time", resourceCulture); }
        }

        public static string label_order_query
        {
            get { return ResourceManager.GetString("label_order_query", resourceCulture); }
        }

        public static string label_order_saving_fail
        {
            get { return ResourceManager.GetString("label_order_saving_fail", resourceCulture); }
        }

        public static string label_other_interests
        {
            get { return ResourceManager.GetString("label_other_interests", resourceCulture); }
        }

        public static string label_paid
        {
            get { return ResourceManager.GetString("label_paid", resourceCulture); }
        }

        public static string label_paid_interest
        {
            get { return ResourceManager.GetString("label_paid_interest", resourceCulture); }
        }

        public static string label_paid_membership_renewal
        {
            get { return ResourceManager.GetString("label_paid_membership_renewal", resourceCulture); }
        }

        public static string label_paidinamount_onlynum
        {
            get { return ResourceManager.GetString("label_paidinamount_onlynum", resourceCulture); }
        }

        public static string label_pay
        {
            get { return ResourceManager.GetString("label_pay", resourceCulture); }
        }

        public static string label_pay_fail
        {
            get { return ResourceManager.GetString("label_pay_fail", resourceCulture); }
        }

        public static string label_pay_gift_pack
        {
            get { return ResourceManager.GetString("label_pay_gift_pack", resourceCulture); }
        }

        public static string label_pay_in
        {
            get { return ResourceManager.GetString("label_pay_in", resourceCulture); }
        }

        public static string label_pay_in_reminder
        {
            get { return ResourceManager.GetString("label_pay_in_reminder", resourceCulture); }
        }

        public static string label_payamount_error
        {
            get { return ResourceManager.GetString("label_payamount_error", resourceCulture); }
        }

        public static string label_payment_code
        {
            get { return ResourceManager.GetString("label_payment_code", resourceCulture); }
        }

        public static string label_payment_failures
        {
            get { return ResourceManager.GetString("label_payment_failures", resourceCulture); }
        }

        public static string label_payment_password_change
        {
            get { return ResourceManager.GetString("label_payment_password_change", resourceCulture); }
        }

        public static string label_payment_reminder
        {
            get { return ResourceManager.GetString("label_payment_reminder", resourceCulture); }
        }

        public static string label_pending_order_fail
        {
            get { return ResourceManager.GetString("label_pending_order_fail", resourceCulture); }
        }

        public static string label_physical_card_query
        {
            get { return ResourceManager.GetString("label_physical_card_query", resourceCulture); }
        }

        public static string label_pieces_j
        {
            get { return ResourceManager.GetString("label_pieces_j", resourceCulture); }
        }

        public static string label_pos_no_
        {
            get { return ResourceManager.GetString("label_pos_no_", resourceCulture); }
        }

        public static string label_practice_cash_register
        {
            get { return ResourceManager.GetString("label_practice_cash_register", resourceCulture); }
        }

        public static string label_practice_mode
        {
            get { return ResourceManager.GetString("label_practice_mode", resourceCulture); }
        }

        public static string label_practice_tip
        {
            get { return ResourceManager.GetString("label_practice_tip", resourceCulture); }
        }

        public static string label_prepackprintfail
        {
            get { return ResourceManager.GetString("label_prepackprintfail", resourceCulture); }
        }

        public static string label_previous_order_info
        {
            get { return ResourceManager.GetString("label_previous_order_info", resourceCulture); }
        }

        public static string label_print_blank_line
        {
            get { return ResourceManager.GetString("label_print_blank_line", resourceCulture); }
        }

        public static string label_printfail
        {
            get { return ResourceManager.GetString("label_printfail", resourceCulture); }
        }

        public static string label_product_entry
        {
            get { return ResourceManager.GetString("label_product_entry", resourceCulture); }
        }

        public static string label_product_name
        {
            get { return ResourceManager.GetString("label_product_name", resourceCulture); }
        }

        public static string label_pure_touch_mode
        {
            get { return ResourceManager.GetString("label_pure_touch_mode", resourceCulture); }
        }

        public static string label_qty_error
        {
            get { return ResourceManager.GetString("label_qty_error", resourceCulture); }
        }

        public static string label_query_vip_charge_result
        {
            get { return ResourceManager.GetString("label_query_vip_charge_result", resourceCulture); }
        }

        public static string label_query_vipinfo_fail
        {
            get { return ResourceManager.GetString("label_query_vipinfo_fail", resourceCulture); }
        }

        public static string label_quota
        {
            get { return ResourceManager.GetString("label_quota", resourceCulture); }
        }

        public static string label_read_card_number_switch
        {
            get { return ResourceManager.GetString("label_read_card_number_switch", resourceCulture); }
        }

        public static string label_receipt_template
        {
            get { return ResourceManager.GetString("label_receipt_template", resourceCulture); }
        }

        public static string label_receipts_received
        {
            get { return ResourceManager.GetString("label_receipts_received", resourceCulture); }
        }

        public static string label_receivable
        {
            get { return ResourceManager.GetString("label_receivable", resourceCulture); }
        }

        public static string label_recharge_suc
        {
            get { return ResourceManager.GetString("label_recharge_suc", resourceCulture); }
        }

        public static string label_refund_change
        {
            get { return ResourceManager.GetString("label_refund_change", resourceCulture); }
        }

        public static string label_refund_reminder
        {
            get { return ResourceManager.GetString("label_refund_reminder", resourceCulture); }
        }

        public static string label_refundable_amount
        {
            get { return ResourceManager.GetString("label_refundable_amount", resourceCulture); }
        }

        public static string label_refundable_amt
        {
            get { return ResourceManager.GetString("label_refundable_amt", resourceCulture); }
        }

        public static string label_refundable_price
        {
            get { return ResourceManager.GetString("label_refundable_price", resourceCulture); }
        }

        public static string label_refunds
        {
            get { return ResourceManager.GetString("label_refunds", resourceCulture); }
        }

        public static string label_register_again
        {
            get { return ResourceManager.GetString("label_register_again", resourceCulture); }
        }

        public static string label_register_member_information_and_open_a_card
        {
            get { return ResourceManager.GetString("label_register_member_information_and_open_a_card", resourceCulture); }
        }

        public static string label_registered_suc
        {
            get { return ResourceManager.GetString("label_registered_suc", resourceCulture); }
        }

        public static string label_renew
        {
            get { return ResourceManager.GetString("label_renew", resourceCulture); }
        }

        public static string label_return_amount_cannot_be0
        {
            get { return ResourceManager.GetString("label_return_amount_cannot_be0", resourceCulture); }
        }

        public static string label_return_balance
        {
            get { return ResourceManager.GetString("label_return_balance", resourceCulture); }
        }

        public static string label_return_by_receipt
        {
            get { return ResourceManager.GetString("label_return_by_receipt", resourceCulture); }
        }

        public static string label_return_card
        {
            get { return ResourceManager.GetString("label_return_card", resourceCulture); }
        }

        public static string label_return_fail
        {
            get { return ResourceManager.GetString("label_return_fail", resourceCulture); }
        }

        public static string label_return_of_outstanding_debts
        {
            get { return ResourceManager.GetString("label_return_of_outstanding_debts", resourceCulture); }
        }

        public static string label_return_reminder
        {
            get { return ResourceManager.GetString("label_return_reminder", resourceCulture); }
        }

        public static string label_returnable_qty
        {
            get { return ResourceManager.GetString("label_returnable_qty", resourceCulture); }
        }

        public static string label_returned
        {
            get { return ResourceManager.GetString("label_returned", resourceCulture); }
        }

        public static string label_sales_fail
        {
            get { return ResourceManager.GetString("label_sales_fail", resourceCulture); }
        }

        public static string label_saturday
        {
            get { return ResourceManager.GetString("label_saturday", resourceCulture); }
        }

        public static string label_save_reminder
        {
            get { return ResourceManager.GetString("label_save_reminder", resourceCulture); }
        }

        public static string label_save_tip
        {
            get { return ResourceManager.GetString("label_save_tip", resourceCulture); }
        }

        public static string label_scanned_product_return
        {
            get { return ResourceManager.GetString("label_scanned_product_return", resourceCulture); }
        }

        public static string label_select_date
        {
            get { return ResourceManager.GetString("label_select_date", resourceCulture); }
        }

        public static string label_servererror
        {
            get { return ResourceManager.GetString("label_servererror", resourceCulture); }
        }

        public static string label_service_exception
        {
            get { return ResourceManager.GetString("label_service_exception", resourceCulture); }
        }

        public static string label_setting
        {
            get { return ResourceManager.GetString("label_setting", resourceCulture); }
        }

        public static string label_setting_authorization
        {
            get { return ResourceManager.GetString("label_setting_authorization", resourceCulture); }
        }

        public static string label_shift_and_exit
        {
            get { return ResourceManager.GetString("label_shift_and_exit", resourceCulture); }
        }

        public static string label_shift_date_is_abnormal
        {
            get { return ResourceManager.GetString("label_shift_date_is_abnormal", resourceCulture); }
        }

        public static string label_shift_date_s
        {
            get { return ResourceManager.GetString("label_shift_date_s", resourceCulture); }
        }

        public static string label_shortcut_key
        {
            get { return ResourceManager.GetString("label_shortcut_key", resourceCulture); }
        }

        public static string label_shortcut_key_good_setting
        {
            get { return ResourceManager.GetString("label_shortcut_key_good_setting", resourceCulture); }
        }

        public static string label_should_return
        {
            get { return ResourceManager.GetString("label_should_return", resourceCulture); }
        }

        public static string label_store_revenue_and_expenditure
        {
            get { return ResourceManager.GetString("label_store_revenue_and_expenditure", resourceCulture); }
        }

        public static string label_storetemplates
        {
            get { return ResourceManager.GetString("label_storetemplates", resourceCulture); }
        }

        public static string label_submit_success
        {
            get { return ResourceManager.GetString("label_submit_success", resourceCulture); }
        }

        public static string label_successful_refilling
        {
            get { return ResourceManager.GetString("label_successful_refilling", resourceCulture); }
        }

        public static string label_sunday
        {
            get { return ResourceManager.GetString("label_sunday", resourceCulture); }
        }

        public static string label_sure_discount
        {
            get { return ResourceManager.GetString("label_sure_discount", resourceCulture); }
        }

        public static string label_sync_upload_list
        {
            get { return ResourceManager.GetString("label_sync_upload_list", resourceCulture); }
        }

        public static string label_tare_weight_jin
        {
            get { return ResourceManager.GetString("label_tare_weight_jin", resourceCulture); }
        }

        public static string label_tare_weight_kg
        {
            get { return ResourceManager.GetString("label_tare_weight_kg", resourceCulture); }
        }

        public static string label_thursday
        {
            get { return ResourceManager.GetString("label_thursday", resourceCulture); }
        }

        public static string label_tips
        {
            get { return ResourceManager.GetString("label_tips", resourceCulture); }
        }

        public static string label_totalamountiszero
        {
            get { return ResourceManager.GetString("label_totalamountiszero", resourceCulture); }
        }

        public static string label_trade_in_price
        {
            get { return ResourceManager.GetString("label_trade_in_price", resourceCulture); }
        }

        public static string label_tuesday
        {
            get { return ResourceManager.GetString("label_tuesday", resourceCulture); }
        }

        public static string label_unit
        {
            get { return ResourceManager.GetString("label_unit", resourceCulture); }
        }

        public static string label_update_amt
        {
            get { return ResourceManager.GetString("label_update_amt", resourceCulture); }
        }

        public static string label_update_price
        {
            get { return ResourceManager.GetString("label_update_price", resourceCulture); }
        }

        public static string label_updatepacking
        {
            get { return ResourceManager.GetString("label_updatepacking", resourceCulture); }
        }

        public static string label_upgrade
        {
            get { return ResourceManager.GetString("label_upgrade", resourceCulture); }
        }

        public static string label_use_a_setting
        {
            get { return ResourceManager.GetString("label_use_a_setting", resourceCulture); }
        }

        public static string label_version_code_
        {
            get { return ResourceManager.GetString("label_version_code_", resourceCulture); }
        }

        public static string label_video_overlay_close
        {
            get { return ResourceManager.GetString("label_video_overlay_close", resourceCulture); }
        }

        public static string label_video_overlay_start
        {
            get { return ResourceManager.GetString("label_video_overlay_start", resourceCulture); }
        }

        public static string label_wednesday
        {
            get { return ResourceManager.GetString("label_wednesday", resourceCulture); }
        }

        public static string label_weighing_anomaly
        {
            get { return ResourceManager.GetString("label_weighing_anomaly", resourceCulture); }
        }

        public static string label_whole_single_discount
        {
            get { return ResourceManager.GetString("label_whole_single_discount", resourceCulture); }
        }

        public static string label_wholeorderinvalid
        {
            get { return ResourceManager.GetString("label_wholeorderinvalid", resourceCulture); }
        }

        public static string label_xdd_settings
        {
            get { return ResourceManager.GetString("label_xdd_settings", resourceCulture); }
        }

        public static string label_yuan
        {
            get { return ResourceManager.GetString("label_yuan", resourceCulture); }
        }

        public static string str_usezerocouponpayhint
        {
            get { return ResourceManager.GetString("str_usezerocouponpayhint", resourceCulture); }
        }

        public static string tip_Voucher_cannot_be_empty
        {
            get { return ResourceManager.GetString("tip_Voucher_cannot_be_empty", resourceCulture); }
        }

        public static string tip_actual_amount_received_cannot_be_empty
        {
            get { return ResourceManager.GetString("tip_actual_amount_received_cannot_be_empty", resourceCulture); }
        }

        public static string tip_actual_amount_received_cannot_be_zero
        {
            get { return ResourceManager.GetString("tip_actual_amount_received_cannot_be_zero", resourceCulture); }
        }

        public static string tip_add_goods_use_full_order_allowance
        {
            get { return ResourceManager.GetString("tip_add_goods_use_full_order_allowance", resourceCulture); }
        }

        public static string tip_add_goods_use_full_order_discount
        {
            get { return ResourceManager.GetString("tip_add_goods_use_full_order_discount", resourceCulture); }
        }

        public static string tip_add_items_to_the_scale
        {
            get { return ResourceManager.GetString("tip_add_items_to_the_scale", resourceCulture); }
        }

        public static string tip_add_picture
        {
            get { return ResourceManager.GetString("tip_add_picture", resourceCulture); }
        }

        public static string tip_add_success
        {
            get { return ResourceManager.GetString("tip_add_success", resourceCulture); }
        }

        public static string tip_all_free_goods_confirm_payment
        {
            get { return ResourceManager.GetString("tip_all_free_goods_confirm_payment", resourceCulture); }
        }

        public static string tip_all_free_goods_confirm_refund
        {
            get { return ResourceManager.GetString("tip_all_free_goods_confirm_refund", resourceCulture); }
        }

        public static string tip_allowances
        {
            get { return ResourceManager.GetString("tip_allowances", resourceCulture); }
        }

        public static string tip_already_set_up_change_print_settings
        {
            get { return ResourceManager.GetString("tip_already_set_up_change_print_settings", resourceCulture); }
        }

        public static string tip_amount_after_negotiation_with_customer_payment
        {
            get { return ResourceManager.GetString("tip_amount_after_negotiation_with_customer_payment", resourceCulture); }
        }

        public static string tip_amount_after_negotiation_with_customer_refund
        {
            get { return ResourceManager.GetString("tip_amount_after_negotiation_with_customer_refund", resourceCulture); }
        }

        public static string tip_amount_is0_no_single_discount
        {
            get { return ResourceManager.GetString("tip_amount_is0_no_single_discount", resourceCulture); }
        }

        public static string tip_amount_is0_no_whole_discount
        {
            get { return ResourceManager.GetString("tip_amount_is0_no_whole_discount", resourceCulture); }
        }

        public static string tip_and
        {
            get { return ResourceManager.GetString("tip_and", resourceCulture); }
        }

        public static string tip_apply_fail
        {
            get { return ResourceManager.GetString("tip_apply_fail", resourceCulture); }
        }

        public static string tip_apply_suc
        {
            get { return ResourceManager.GetString("tip_apply_suc", resourceCulture); }
        }

        public static string tip_at_best_it_can_be_written_off1
        {
            get { return ResourceManager.GetString("tip_at_best_it_can_be_written_off1", resourceCulture); }
        }

        public static string tip_at_best_it_can_be_written_off2
        {
            get { return ResourceManager.GetString("tip_at_best_it_can_be_written_off2", resourceCulture); }
        }

        public static string tip_authorization_fail
        {
            get { return ResourceManager.GetString("tip_authorization_fail", resourceCulture); }
        }

        public static string tip_bargain
        {
            get { return ResourceManager.GetString("tip_bargain", resourceCulture); }
        }

        public static string tip_bargaining_failed
        {
            get { return ResourceManager.GetString("tip_bargaining_failed", resourceCulture); }
        }

        public static string tip_bargaining_of_whole_order
        {
            get { return ResourceManager.GetString("tip_bargaining_of_whole_order", resourceCulture); }
        }

        public static string tip_bargaining_of_whole_order_sucess
        {
            get { return ResourceManager.GetString("tip_bargaining_of_whole_order_sucess", resourceCulture); }
        }

        public static string tip_binding_salesperson_suc1
        {
            get { return ResourceManager.GetString("tip_binding_salesperson_suc1", resourceCulture); }
        }

        public static string tip_binding_salesperson_suc2
        {
            get { return ResourceManager.GetString("tip_binding_salesperson_suc2", resourceCulture); }
        }

        public static string tip_by_commodity_cls
        {
            get { return ResourceManager.GetString("tip_by_commodity_cls", resourceCulture); }
        }

        public static string tip_cannot_delete_order
        {
            get { return ResourceManager.GetString("tip_cannot_delete_order", resourceCulture); }
        }

        public static string tip_cashgoods_no
        {
            get { return ResourceManager.GetString("tip_cashgoods_no", resourceCulture); }
        }

        public static string tip_change_skin_error
        {
            get { return ResourceManager.GetString("tip_change_skin_error", resourceCulture); }
        }

        public static string tip_check_event
        {
            get { return ResourceManager.GetString("tip_check_event", resourceCulture); }
        }

        public static string tip_clear
        {
            get { return ResourceManager.GetString("tip_clear", resourceCulture); }
        }

        public static string tip_close_print_then_no_print
        {
            get { return ResourceManager.GetString("tip_close_print_then_no_print", resourceCulture); }
        }

        public static string tip_confirm_cancel_amount
        {
            get { return ResourceManager.GetString("tip_confirm_cancel_amount", resourceCulture); }
        }

        public static string tip_confirm_whether_the_qty_of_product
        {
            get { return ResourceManager.GetString("tip_confirm_whether_the_qty_of_product", resourceCulture); }
        }

        public static string tip_connect_suc
        {
            get { return ResourceManager.GetString("tip_connect_suc", resourceCulture); }
        }

        public static string tip_connection_failed_check_network_try_again
        {
            get { return ResourceManager.GetString("tip_connection_failed_check_network_try_again", resourceCulture); }
        }

        public static string tip_continuous_weight_warning
        {
            get { return ResourceManager.GetString("tip_continuous_weight_warning", resourceCulture); }
        }

        public static string tip_convertible_exceed
        {
            get { return ResourceManager.GetString("tip_convertible_exceed", resourceCulture); }
        }

        public static string tip_convertible_num_error
        {
            get { return ResourceManager.GetString("tip_convertible_num_error", resourceCulture); }
        }

        public static string tip_credits_exchange_cannot_support_this_operation
        {
            get { return ResourceManager.GetString("tip_credits_exchange_cannot_support_this_operation", resourceCulture); }
        }

        public static string tip_current_guest_display_settings_modified_save
        {
            get { return ResourceManager.GetString("tip_current_guest_display_settings_modified_save", resourceCulture); }
        }

        public static string tip_current_merchant_no_sharing_settings
        {
            get { return ResourceManager.GetString("tip_current_merchant_no_sharing_settings", resourceCulture); }
        }

        public static string tip_current_pos_code_occupy1
        {
            get { return ResourceManager.GetString("tip_current_pos_code_occupy1", resourceCulture); }
        }

        public static string tip_current_pos_code_occupy2
        {
            get { return ResourceManager.GetString("tip_current_pos_code_occupy2", resourceCulture); }
        }

        public static string tip_current_shortcut
        {
            get { return ResourceManager.GetString("tip_current_shortcut", resourceCulture); }
        }

        public static string tip_custom_charge_tip
        {
            get { return ResourceManager.GetString("tip_custom_charge_tip", resourceCulture); }
        }

        public static string tip_data_loading_failed
        {
            get { return ResourceManager.GetString("tip_data_loading_failed", resourceCulture); }
        }

        public static string tip_date_error_must_2digits
        {
            get { return ResourceManager.GetString("tip_date_error_must_2digits", resourceCulture); }
        }

        public static string tip_deleted_suc
        {
            get { return ResourceManager.GetString("tip_deleted_suc", resourceCulture); }
        }

        public static string tip_discount
        {
            get { return ResourceManager.GetString("tip_discount", resourceCulture); }
        }

        public static string tip_do_not_cash_register_only_practice
        {
            get { return ResourceManager.GetString("tip_do_not_cash_register_only_practice", resourceCulture); }
        }

        public static string tip_does_not_support_practice
        {
            get { return ResourceManager.GetString("tip_does_not_support_practice", resourceCulture); }
        }

        public static string tip_dual_screen_modified_save
        {
            get { return ResourceManager.GetString("tip_dual_screen_modified_save", resourceCulture); }
        }

        public static string tip_enter_2month
        {
            get { return ResourceManager.GetString("tip_enter_2month", resourceCulture); }
        }

        public static string tip_enter_4year
        {
            get { return ResourceManager.GetString("tip_enter_4year", resourceCulture); }
        }

        public static string tip_enter_correct_quantity
        {
            get { return ResourceManager.GetString("tip_enter_correct_quantity", resourceCulture); }
        }

        public static string tip_enter_credits
        {
            get { return ResourceManager.GetString("tip_enter_credits", resourceCulture); }
        }

        public static string tip_enter_date
        {
            get { return ResourceManager.GetString("tip_enter_date", resourceCulture); }
        }

        public static string tip_enter_new_member_card
        {
            get { return ResourceManager.GetString("tip_enter_new_member_card", resourceCulture); }
        }

        public static string tip_enter_number_of_cards
        {
            get { return ResourceManager.GetString("tip_enter_number_of_cards", resourceCulture); }
        }

        public static string tip_enter_old_member_card
        {
            get { return ResourceManager.GetString("tip_enter_old_member_card", resourceCulture); }
        }

        public static string tip_enter_payment_amount
        {
            get { return ResourceManager.GetString("tip_enter_payment_amount", resourceCulture); }
        }

        public static string tip_enter_pos_code
        {
            get { return ResourceManager.GetString("tip_enter_pos_code", resourceCulture); }
        }

        public static string tip_enter_salesperson
        {
            get { return ResourceManager.GetString("tip_enter_salesperson", resourceCulture); }
        }

        public static string tip_enter_the_card_number
        {
            get { return ResourceManager.GetString("tip_enter_the_card_number", resourceCulture); }
        }

        public static string tip_enter_the_payment_amount
        {
            get { return ResourceManager.GetString("tip_enter_the_payment_amount", resourceCulture); }
        }

        public static string tip_enter_the_transfer_credit
        {
            get { return ResourceManager.GetString("tip_enter_the_transfer_credit", resourceCulture); }
        }

        public static string tip_entered_data_is_invalid
        {
            get { return ResourceManager.GetString("tip_entered_data_is_invalid", resourceCulture); }
        }

        public static string tip_entire_discount_value_cannot_be_empty
        {
            get { return ResourceManager.GetString("tip_entire_discount_value_cannot_be_empty", resourceCulture); }
        }

        public static string tip_entire_single_discount_value_cannot_be_empty
        {
            get { return ResourceManager.GetString("tip_entire_single_discount_value_cannot_be_empty", resourceCulture); }
        }

        public static string tip_error_in_payment_collection
        {
            get { return ResourceManager.GetString("tip_error_in_payment_collection", resourceCulture); }
        }

        public static string tip_exit_app_or_not
        {
            get { return ResourceManager.GetString("tip_exit_app_or_not", resourceCulture); }
        }

        public static string tip_fail
        {
            get { return ResourceManager.GetString("tip_fail", resourceCulture); }
        }

        public static string tip_fail_to_settle_accounts
        {
            get { return ResourceManager.GetString("tip_fail_to_settle_accounts", resourceCulture); }
        }

        public static string tip_full_order_allowance_success
        {
            get { return ResourceManager.GetString("tip_full_order_allowance_success", resourceCulture); }
        }

        public static string tip_full_order_discount_success
        {
            get { return ResourceManager.GetString("tip_full_order_discount_success", resourceCulture); }
        }

        public static string tip_function_edit
        {
            get { return ResourceManager.GetString("tip_function_edit", resourceCulture); }
        }

        public static string tip_gift_certificate_is_collected_1
        {
            get { return ResourceManager.GetString("tip_gift_certificate_is_collected_1", resourceCulture); }
        }

        public static string tip_gift_certificate_is_collected_2
        {
            get { return ResourceManager.GetString("tip_gift_certificate_is_collected_2", resourceCulture); }
        }

        public static string tip_gift_certificate_is_collected_3
        {
            get { return ResourceManager.GetString("tip_gift_certificate_is_collected_3", resourceCulture); }
        }

        public static string tip_gift_certificate_suc_cancelled
        {
            get { return ResourceManager.GetString("tip_gift_certificate_suc_cancelled", resourceCulture); }
        }

        public static string tip_gift_voucher_name
        {
            get { return ResourceManager.GetString("tip_gift_voucher_name", resourceCulture); }
        }

        public static string tip_goods_not_sale
        {
            get { return ResourceManager.GetString("tip_goods_not_sale", resourceCulture); }
        }

        public static string tip_ic_card_failed_to_write_card
        {
            get { return ResourceManager.GetString("tip_ic_card_failed_to_write_card", resourceCulture); }
        }

        public static string tip_input_authorized_cashier_no
        {
            get { return ResourceManager.GetString("tip_input_authorized_cashier_no", resourceCulture); }
        }

        public static string tip_input_authorized_cashier_pwd
        {
            get { return ResourceManager.GetString("tip_input_authorized_cashier_pwd", resourceCulture); }
        }

        public static string tip_input_charge_amt_vip
        {
            get { return ResourceManager.GetString("tip_input_charge_amt_vip", resourceCulture); }
        }

        public static string tip_input_charge_vip
        {
            get { return ResourceManager.GetString("tip_input_charge_vip", resourceCulture); }
        }

        public static string tip_input_discount
        {
            get { return ResourceManager.GetString("tip_input_discount", resourceCulture); }
        }

        public static string tip_input_interface_init_port
        {
            get { return ResourceManager.GetString("tip_input_interface_init_port", resourceCulture); }
        }

        public static string tip_input_invalid
        {
            get { return ResourceManager.GetString("tip_input_invalid", resourceCulture); }
        }

        public static string tip_inputgoods_modify_inventory
        {
            get { return ResourceManager.GetString("tip_inputgoods_modify_inventory", resourceCulture); }
        }

        public static string tip_insufficient_inventory
        {
            get { return ResourceManager.GetString("tip_insufficient_inventory", resourceCulture); }
        }

        public static string tip_interface_connect_fail
        {
            get { return ResourceManager.GetString("tip_interface_connect_fail", resourceCulture); }
        }

        public static string tip_item_can_be_exchanged_at_most
        {
            get { return ResourceManager.GetString("tip_item_can_be_exchanged_at_most", resourceCulture); }
        }

        public static string tip_item_can_be_given_away_at_most
        {
            get { return ResourceManager.GetString("tip_item_can_be_given_away_at_most", resourceCulture); }
        }

        public static string tip_lang_change
        {
            get { return ResourceManager.GetString("tip_lang_change", resourceCulture); }
        }

        public static string tip_lang_change2
        {
            get { return ResourceManager.GetString("tip_lang_change2", resourceCulture); }
        }

        public static string tip_loading___
        {
            get { return ResourceManager.GetString("tip_loading___", resourceCulture); }
        }

        public static string tip_log_upload_succeeds
        {
            get { return ResourceManager.GetString("tip_log_upload_succeeds", resourceCulture); }
        }

        public static string tip_mall_member_applet_code_is_not_set
        {
            get { return ResourceManager.GetString("tip_mall_member_applet_code_is_not_set", resourceCulture); }
        }

        public static string tip_maximum_deduction1
        {
            get { return ResourceManager.GetString("tip_maximum_deduction1", resourceCulture); }
        }

        public static string tip_maximum_deduction2
        {
            get { return ResourceManager.GetString("tip_maximum_deduction2", resourceCulture); }
        }

        public static string tip_member_identification
        {
            get { return ResourceManager.GetString("tip_member_identification", resourceCulture); }
        }

        public static string tip_member_one_yard_pay
        {
            get { return ResourceManager.GetString("tip_member_one_yard_pay", resourceCulture); }
        }

        public static string tip_member_payment_password_changed_suc
        {
            get { return ResourceManager.GetString("tip_member_payment_password_changed_suc", resourceCulture); }
        }

        public static string tip_member_query
        {
            get { return ResourceManager.GetString("tip_member_query", resourceCulture); }
        }

        public static string tip_member_recharge_balance_and1
        {
            get { return ResourceManager.GetString("tip_member_recharge_balance_and1", resourceCulture); }
        }

        public static string tip_member_recharge_balance_and2
        {
            get { return ResourceManager.GetString("tip_member_recharge_balance_and2", resourceCulture); }
        }

        public static string tip_member_recharge_balance_and3
        {
            get { return ResourceManager.GetString("tip_member_recharge_balance_and3", resourceCulture); }
        }

        public static string tip_member_search
        {
            get { return ResourceManager.GetString("tip_member_search", resourceCulture); }
        }

        public static string tip_mobile_voice_init
        {
            get { return ResourceManager.GetString("tip_mobile_voice_init", resourceCulture); }
        }

        public static string tip_mobile_voice_test
        {
            get { return ResourceManager.GetString("tip_mobile_voice_test", resourceCulture); }
        }

        public static string tip_modify_fail
        {
            get { return ResourceManager.GetString("tip_modify_fail", resourceCulture); }
        }

        public static string tip_modify_pos_code
        {
            get { return ResourceManager.GetString("tip_modify_pos_code", resourceCulture); }
        }

        public static string tip_modify_pos_code_warning_text
        {
            get { return ResourceManager.GetString("tip_modify_pos_code_warning_text", resourceCulture); }
        }

        public static string tip_modifyfail
        {
            get { return ResourceManager.GetString("tip_modifyfail", resourceCulture); }
        }

        public static string tip_money_setting_saved_suc
        {
            get { return ResourceManager.GetString("tip_money_setting_saved_suc", resourceCulture); }
        }

        public static string tip_month_error_must_2digits
        {
            get { return ResourceManager.GetString("tip_month_error_must_2digits", resourceCulture); }
        }

        public static string tip_multiple_members_found_re_enter
        {
            get { return ResourceManager.GetString("tip_multiple_members_found_re_enter", resourceCulture); }
        }

        public static string tip_name_too_long_re_enter
        {
            get { return ResourceManager.GetString("tip_name_too_long_re_enter", resourceCulture); }
        }

        public static string tip_network_lost
        {
            get { return ResourceManager.GetString("tip_network_lost", resourceCulture); }
        }

        public static string tip_no_data_available
        {
            get { return ResourceManager.GetString("tip_no_data_available", resourceCulture); }
        }

        public static string tip_no_discount_details_available
        {
            get { return ResourceManager.GetString("tip_no_discount_details_available", resourceCulture); }
        }

        public static string tip_no_entity_card_info_re_query
        {
            get { return ResourceManager.GetString("tip_no_entity_card_info_re_query", resourceCulture); }
        }

        public static string tip_no_matching_recharge
        {
            get { return ResourceManager.GetString("tip_no_matching_recharge", resourceCulture); }
        }

        public static string tip_no_member_information_available
        {
            get { return ResourceManager.GetString("tip_no_member_information_available", resourceCulture); }
        }

        public static string tip_no_member_information_found
        {
            get { return ResourceManager.GetString("tip_no_member_information_found", resourceCulture); }
        }

        public static string tip_no_need_to_enter_the_membership
        {
            get { return ResourceManager.GetString("tip_no_need_to_enter_the_membership", resourceCulture); }
        }

        public static string tip_no_orders_today
        {
            get { return ResourceManager.GetString("tip_no_orders_today", resourceCulture); }
        }

        public static string tip_no_salesperson
        {
            get { return ResourceManager.GetString("tip_no_salesperson", resourceCulture); }
        }

        public static string tip_not_allowed_write_off_gift_certificate_midway
        {
            get { return ResourceManager.GetString("tip_not_allowed_write_off_gift_certificate_midway", resourceCulture); }
        }

        public static string tip_operate_fail
        {
            get { return ResourceManager.GetString("tip_operate_fail", resourceCulture); }
        }

        public static string tip_order_remark_save
        {
            get { return ResourceManager.GetString("tip_order_remark_save", resourceCulture); }
        }

        public static string tip_parsing_settings___
        {
            get { return ResourceManager.GetString("tip_parsing_settings___", resourceCulture); }
        }

        public static string tip_parsing_suc_confirm_apply_template
        {
            get { return ResourceManager.GetString("tip_parsing_suc_confirm_apply_template", resourceCulture); }
        }

        public static string tip_password_changed_suc
        {
            get { return ResourceManager.GetString("tip_password_changed_suc", resourceCulture); }
        }

        public static string tip_pay_outTime
        {
            get { return ResourceManager.GetString("tip_pay_outTime", resourceCulture); }
        }

        public static string tip_pay_suc
        {
            get { return ResourceManager.GetString("tip_pay_suc", resourceCulture); }
        }

        public static string tip_pay_waiting___
        {
            get { return ResourceManager.GetString("tip_pay_waiting___", resourceCulture); }
        }

        public static string tip_payment
        {
            get { return ResourceManager.GetString("tip_payment", resourceCulture); }
        }

        public static string tip_pending_order_invalid
        {
            get { return ResourceManager.GetString("tip_pending_order_invalid", resourceCulture); }
        }

        public static string tip_pending_order_suc_s
        {
            get { return ResourceManager.GetString("tip_pending_order_suc_s", resourceCulture); }
        }

        public static string tip_phone_number_format_is_incorrect_re_enter
        {
            get { return ResourceManager.GetString("tip_phone_number_format_is_incorrect_re_enter", resourceCulture); }
        }

        public static string tip_physical_card_number
        {
            get { return ResourceManager.GetString("tip_physical_card_number", resourceCulture); }
        }

        public static string tip_prepack_no
        {
            get { return ResourceManager.GetString("tip_prepack_no", resourceCulture); }
        }

        public static string tip_preset_item_saved_suc
        {
            get { return ResourceManager.GetString("tip_preset_item_saved_suc", resourceCulture); }
        }

        public static string tip_price_forbid_empty
        {
            get { return ResourceManager.GetString("tip_price_forbid_empty", resourceCulture); }
        }

        public static string tip_prince_tab_print_tool_set_fail
        {
            get { return ResourceManager.GetString("tip_prince_tab_print_tool_set_fail", resourceCulture); }
        }

        public static string tip_print_close_suc
        {
            get { return ResourceManager.GetString("tip_print_close_suc", resourceCulture); }
        }

        public static string tip_print_open_suc
        {
            get { return ResourceManager.GetString("tip_print_open_suc", resourceCulture); }
        }

        public static string tip_query_failed
        {
            get { return ResourceManager.GetString("tip_query_failed", resourceCulture); }
        }

        public static string tip_receipt_not_exist
        {
            get { return ResourceManager.GetString("tip_receipt_not_exist", resourceCulture); }
        }

        public static string tip_recharge_amount_is0_continue
        {
            get { return ResourceManager.GetString("tip_recharge_amount_is0_continue", resourceCulture); }
        }

        public static string tip_recharge_amount_must_be_greater_than0
        {
            get { return ResourceManager.GetString("tip_recharge_amount_must_be_greater_than0", resourceCulture); }
        }

        public static string tip_recharge_not_support_scan
        {
            get { return ResourceManager.GetString("tip_recharge_not_support_scan", resourceCulture); }
        }

        public static string tip_recharge_suc_set_pssword
        {
            get { return ResourceManager.GetString("tip_recharge_suc_set_pssword", resourceCulture); }
        }

        public static string tip_refund_amount_cannot_be_greater
        {
            get { return ResourceManager.GetString("tip_refund_amount_cannot_be_greater", resourceCulture); }
        }

        public static string tip_refund_change_cannot_be_greater
        {
            get { return ResourceManager.GetString("tip_refund_change_cannot_be_greater", resourceCulture); }
        }

        public static string tip_refund_fail
        {
            get { return ResourceManager.GetString("tip_refund_fail", resourceCulture); }
        }

        public static string tip_refund_no
        {
            get { return ResourceManager.GetString("tip_refund_no", resourceCulture); }
        }

        public static string tip_refund_suc
        {
            get { return ResourceManager.GetString("tip_refund_suc", resourceCulture); }
        }

        public static string tip_registration_failed
        {
            get { return ResourceManager.GetString("tip_registration_failed", resourceCulture); }
        }

        public static string tip_remarks_empty_save
        {
            get { return ResourceManager.GetString("tip_remarks_empty_save", resourceCulture); }
        }

        public static string tip_request_exception
        {
            get { return ResourceManager.GetString("tip_request_exception", resourceCulture); }
        }

        public static string tip_request_timed_out_check_network
        {
            get { return ResourceManager.GetString("tip_request_timed_out_check_network", resourceCulture); }
        }

        public static string tip_reset_suc
        {
            get { return ResourceManager.GetString("tip_reset_suc", resourceCulture); }
        }

        public static string tip_reset_template_suc
        {
            get { return ResourceManager.GetString("tip_reset_template_suc", resourceCulture); }
        }

        public static string tip_save_fail
        {
            get { return ResourceManager.GetString("tip_save_fail", resourceCulture); }
        }

        public static string tip_save_failed
        {
            get { return ResourceManager.GetString("tip_save_failed", resourceCulture); }
        }

        public static string tip_save_failed_port_must_be_selected
        {
            get { return ResourceManager.GetString("tip_save_failed_port_must_be_selected", resourceCulture); }
        }

        public static string tip_save_failed_text_print_is_only_allowed_print_type_drive_print
        {
            get { return ResourceManager.GetString("tip_save_failed_text_print_is_only_allowed_print_type_drive_print", resourceCulture); }
        }

        public static string tip_save_local_suc
        {
            get { return ResourceManager.GetString("tip_save_local_suc", resourceCulture); }
        }

        public static string tip_save_remark_suc
        {
            get { return ResourceManager.GetString("tip_save_remark_suc", resourceCulture); }
        }

        public static string tip_save_reminder_warning
        {
            get { return ResourceManager.GetString("tip_save_reminder_warning", resourceCulture); }
        }

        public static string tip_save_suc
        {
            get { return ResourceManager.GetString("tip_save_suc", resourceCulture); }
        }

        public static string tip_scale_is_not_stable
        {
            get { return ResourceManager.GetString("tip_scale_is_not_stable", resourceCulture); }
        }

        public static string tip_scan_code_or_enter_payment_code
        {
            get { return ResourceManager.GetString("tip_scan_code_or_enter_payment_code", resourceCulture); }
        }

        public static string tip_select_a_baud_rate
        {
            get { return ResourceManager.GetString("tip_select_a_baud_rate", resourceCulture); }
        }

        public static string tip_select_a_member
        {
            get { return ResourceManager.GetString("tip_select_a_member", resourceCulture); }
        }

        public static string tip_select_check_digit
        {
            get { return ResourceManager.GetString("tip_select_check_digit", resourceCulture); }
        }

        public static string tip_select_data_bits
        {
            get { return ResourceManager.GetString("tip_select_data_bits", resourceCulture); }
        }

        public static string tip_select_operation_mode
        {
            get { return ResourceManager.GetString("tip_select_operation_mode", resourceCulture); }
        }

        public static string tip_select_stop_bit
        {
            get { return ResourceManager.GetString("tip_select_stop_bit", resourceCulture); }
        }

        public static string tip_select_the_print_template_delete
        {
            get { return ResourceManager.GetString("tip_select_the_print_template_delete", resourceCulture); }
        }

        public static string tip_select_the_shortcut_template_to_delete
        {
            get { return ResourceManager.GetString("tip_select_the_shortcut_template_to_delete", resourceCulture); }
        }

        public static string tip_set_shortcut_keys_conflict_reset
        {
            get { return ResourceManager.GetString("tip_set_shortcut_keys_conflict_reset", resourceCulture); }
        }

        public static string tip_set_the_shortcut_key
        {
            get { return ResourceManager.GetString("tip_set_the_shortcut_key", resourceCulture); }
        }

        public static string tip_shared_server_suc
        {
            get { return ResourceManager.GetString("tip_shared_server_suc", resourceCulture); }
        }

        public static string tip_sn_obtaining_fail
        {
            get { return ResourceManager.GetString("tip_sn_obtaining_fail", resourceCulture); }
        }

        public static string tip_storage_space_less_than_200_mb
        {
            get { return ResourceManager.GetString("tip_storage_space_less_than_200_mb", resourceCulture); }
        }

        public static string tip_storage_space_less_than_50_mb
        {
            get { return ResourceManager.GetString("tip_storage_space_less_than_50_mb", resourceCulture); }
        }

        public static string tip_suc_set_the_application_log_in_again
        {
            get { return ResourceManager.GetString("tip_suc_set_the_application_log_in_again", resourceCulture); }
        }

        public static string tip_sure_delete_selected_template
        {
            get { return ResourceManager.GetString("tip_sure_delete_selected_template", resourceCulture); }
        }

        public static string tip_system_service_abnormal_log_in_again
        {
            get { return ResourceManager.GetString("tip_system_service_abnormal_log_in_again", resourceCulture); }
        }

        public static string tip_template_name_cannot_be_empty
        {
            get { return ResourceManager.GetString("tip_template_name_cannot_be_empty", resourceCulture); }
        }

        public static string tip_to_practice
        {
            get { return ResourceManager.GetString("tip_to_practice", resourceCulture); }
        }

        public static string tip_total_pay_in_1
        {
            get { return ResourceManager.GetString("tip_total_pay_in_1", resourceCulture); }
        }

        public static string tip_total_pay_in_2
        {
            get { return ResourceManager.GetString("tip_total_pay_in_2", resourceCulture); }
        }

        public static string tip_trade_date_modification_failed
        {
            get { return ResourceManager.GetString("tip_trade_date_modification_failed", resourceCulture); }
        }

        public static string tip_try_to_check_member_to_recharge
        {
            get { return ResourceManager.GetString("tip_try_to_check_member_to_recharge", resourceCulture); }
        }

        public static string tip_two_passwords_inconsistent_re_enter
        {
            get { return ResourceManager.GetString("tip_two_passwords_inconsistent_re_enter", resourceCulture); }
        }

        public static string tip_unable_key_change
        {
            get { return ResourceManager.GetString("tip_unable_key_change", resourceCulture); }
        }

        public static string tip_update_count_too_big
        {
            get { return ResourceManager.GetString("tip_update_count_too_big", resourceCulture); }
        }

        public static string tip_update_input_illegal
        {
            get { return ResourceManager.GetString("tip_update_input_illegal", resourceCulture); }
        }

        public static string tip_update_not_discount
        {
            get { return ResourceManager.GetString("tip_update_not_discount", resourceCulture); }
        }

        public static string tip_update_not_price
        {
            get { return ResourceManager.GetString("tip_update_not_price", resourceCulture); }
        }

        public static string tip_update_price_too_big
        {
            get { return ResourceManager.GetString("tip_update_price_too_big", resourceCulture); }
        }

        public static string tip_update_total_price_too_big
        {
            get { return ResourceManager.GetString("tip_update_total_price_too_big", resourceCulture); }
        }

        public static string tip_upgrade_notify
        {
            get { return ResourceManager.GetString("tip_upgrade_notify", resourceCulture); }
        }

        public static string tip_upload_suc
        {
            get { return ResourceManager.GetString("tip_upload_suc", resourceCulture); }
        }

        public static string tip_use_zerocoupon
        {
            get { return ResourceManager.GetString("tip_use_zerocoupon", resourceCulture); }
        }

        public static string tip_value_cannot_be0
        {
            get { return ResourceManager.GetString("tip_value_cannot_be0", resourceCulture); }
        }

        public static string tip_version_info3
        {
            get { return ResourceManager.GetString("tip_version_info3", resourceCulture); }
        }

        public static string tip_vip_member_open_card___
        {
            get { return ResourceManager.GetString("tip_vip_member_open_card___", resourceCulture); }
        }

        public static string tip_vip_searching___
        {
            get { return ResourceManager.GetString("tip_vip_searching___", resourceCulture); }
        }

        public static string tip_voice_not_turned_on
        {
            get { return ResourceManager.GetString("tip_voice_not_turned_on", resourceCulture); }
        }

        public static string tip_voice_resource_not_exist
        {
            get { return ResourceManager.GetString("tip_voice_resource_not_exist", resourceCulture); }
        }

        public static string tip_weighing_steady___
        {
            get { return ResourceManager.GetString("tip_weighing_steady___", resourceCulture); }
        }

        public static string tip_wheel_image_is_not_set
        {
            get { return ResourceManager.GetString("tip_wheel_image_is_not_set", resourceCulture); }
        }

        public static string tip_written_off_qty_must_number_greater_than0
        {
            get { return ResourceManager.GetString("tip_written_off_qty_must_number_greater_than0", resourceCulture); }
        }

        public static string tip_xdd_init_fail
        {
            get { return ResourceManager.GetString("tip_xdd_init_fail", resourceCulture); }
        }

        public static string tip_xdd_modified_save
        {
            get { return ResourceManager.GetString("tip_xdd_modified_save", resourceCulture); }
        }

        public static string tip_xdd_verify
        {
            get { return ResourceManager.GetString("tip_xdd_verify", resourceCulture); }
        }

        public static string tip_year_error
        {
            get { return ResourceManager.GetString("tip_year_error", resourceCulture); }
        }
    }
}
