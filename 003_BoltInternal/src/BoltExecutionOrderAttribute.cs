/*
 * Attribute that stores one integer execution order for a class; each class can have only one, and
 * subclasses do not inherit it.
 */
using System;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public sealed class BoltExecutionOrderAttribute : Attribute {
  readonly int _executionOrder;

  public BoltExecutionOrderAttribute(int executionOrder) {
    _executionOrder = executionOrder;
  }

  public int executionOrder {
    get {
      return _executionOrder;
    }
  }
}
