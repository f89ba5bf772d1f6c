/*
 * Defines delegates for diff rules: parametric rules test two attribute proxies with one or two
 * extra arguments, and object rules return attribute diffs.
 */
using System.Collections.Generic;
using DalraVan.Serialization.Diff.DiffProxy;
using DalraVan.Serialization.Diff.Diffs;

namespace DalraVan.Serialization.Diff.Rules;

public delegate bool ParametricRule<T>(IAttrProxy a, IAttrProxy b, T value);
public delegate bool ParametricRule<T, R>(IAttrProxy a, IAttrProxy b, T value1, R value2);
public delegate List<AttrDiff> ObjRule(ObjProxy a, ObjProxy b, ObjDiffRules otherRules);
