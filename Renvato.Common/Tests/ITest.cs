/*
 * Describes a named, grouped test that runs asynchronously and yields a TestReturn.
 */
using System;
using System.Threading.Tasks;

namespace Renvato.Common.Tests {
    public interface ITest {
        String GroupName { get; }
        String Name { get; }
        Task<TestReturn> Run();
    }
}
