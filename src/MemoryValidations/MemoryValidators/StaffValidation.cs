/*
 * Reports every staff member whose computed age falls outside 16 to 99, each as a result whose
 * localized message names that staff member.
 */
using System.Collections.Generic;
using System.Linq;
using Helpers;
using ExtUI;
using Models.Person.Staff;

namespace MemoryValidations.MemoryValidators;

public class StaffValidatorResult : IBaseValidatorResult
{
    public int StaffId { get; set; }
    public int Age { get; set; }
    
    public string Message()
    {
        return LangHelper.GetPhrase("StaffsValidator", "StaffValidatorResult")
            .Format(new Dictionary<string, object>()
            {
                {"StaffName", new DisplayStaff(StaffId).Name }
            });
    }
}
public class StaffValidation : BaseValidator
{
    private const int MIN_AGE = 16;
    private const int MAX_AGE = 99;
    
    public override List<IBaseValidatorResult> Validate()
    {
        // Both bounds are valid ages: 16 and 99 pass, while 15 and 100 are reported.
        var invalidStaffsList = App.memory.Staffs
            .Select(item => new DisplayStaff(item.Id))
            .Where(item => item.Age is < MIN_AGE or > MAX_AGE)
            .ToList()
            .Select(staff => new StaffValidatorResult
            {
                StaffId = staff.Id,
                Age = staff.Age
            }).ToList();

        // Cast is needed because a List of the concrete result type is not a List of the
        // interface.
        return invalidStaffsList.Cast<IBaseValidatorResult>().ToList();
    }
}
