/*
 * Tracks the selected section index and the current AppPages value, and sets or clears a numeric
 * badge per section.
 */
using BridaLix.Helpers;
using System;

namespace BridaLix.Services
{
    public interface ISectionService
    {
        void SelectSection(int Index);
        int GetSelectedSection();
        void SetSectionBadge(int section,
              int badge);
        void ClearSectionBadge(int section);
        AppPages GetCurrentPage();
        void SetCurrentPage(AppPages page);

    }
}
