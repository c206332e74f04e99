/*
 * Flags every driver whose age, as given by DisplayDriver, is below 16 or above 99, and wraps each
 * one in a result whose message names the driver.
 */
using ExtUI;
using Helpers;
using Models.Person.Driver;
using System.Collections.Generic;
using System.Linq;

namespace MemoryValidations.MemoryValidators
{
    public class DriverValidatorResult : IBaseValidatorResult
    {
        public int DriverId { get; set; }
        /// <summary>
        /// Age is kept on the result, but the message reads only the driver name.
        /// </summary>
        public int Age { get; set; }

        public string Message()
        {
            return LangHelper.GetPhrase("DriversValidator", "DriverValidatorResult").Format(new Dictionary<string, object>()
            {
                {
                    "DriverName",
                    new DisplayDriver(DriverId).Name
                }
            });
        }
    }

    public class DriverValidation : BaseValidator
    {
        public override List<IBaseValidatorResult> Validate()
        {
            return App.memory.Drivers.Select(item => new DisplayDriver(item.Id)).Where(item =>
            {
                var age = item.Age;
                // The bounds 16 and 99 themselves pass: a driver of 16 or 99 is accepted, while 15
                // or 100 is flagged.
                return age < 16 || age > 99;
            }).ToList().Select(driver => new DriverValidatorResult()
            {
                DriverId = driver.Id,
                Age = driver.Age,
            }).Cast<IBaseValidatorResult>().ToList();
        }
    }
}
