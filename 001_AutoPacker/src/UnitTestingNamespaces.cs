// Namespaces that old OltMessages files (006) import; the test tooling that filled them is not in the tree.
namespace AutoPacker.UnitTesting.DependencyResolution.Default { }
