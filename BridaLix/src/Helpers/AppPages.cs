/*
 * Enumerates app screens with implicit values counted from zero in declaration order, so MainPage
 * is 0 and LoginPage is 23; inserting a member renumbers everything after it.
 */
using System;

namespace BridaLix.Helpers
{
    public enum AppPages
    {
        MainPage,
        HomePage,
        VisitPage,
        NotificationPage,
        ProfilePage,
        OptionPage,
       PaysPage,
       DigitalPaysPage,
        BillsPage,
        BillDetailsPage,
        FinancePage,
        SurveyPage,
        ShareAreaPage,
        IncidentsPage,
        IncidentDetailsPage,
        BanksPage,
        RatesPage,
        RegulationsPage,
        MessagePage,
        ConfigurationPage,
        CamarasPage,
        TimeZone,
        RegisterData,
        LoginPage

    }
}
