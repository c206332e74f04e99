/*
 * Subclasses supply Validate; IsValid reruns it and treats an empty result list as valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MemoryValidations.MemoryValidators
{
    public abstract class BaseValidator
    {
        public abstract List<IBaseValidatorResult> Validate();
        public bool IsValid()
        {
            return Validate().Count() == 0;
        }
    }
}
