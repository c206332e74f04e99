/*
 * DriverCondition has no members; DriverContract keeps a list of them.
 */
namespace Models.Person.Driver
{
    public class DriverCondition
    {
        
    }
}
