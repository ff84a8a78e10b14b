/*
 * Gives LocalModel a fresh Language_ComparisonTable as its bean builder and keys each row by its
 * lowercase id field, unlike the other tables' ID.
 */
using LocalModels.Bean;
using DataModel;
using System;
using UnityEngine;

namespace LocalModels.ModelImpl {
    public class Language_ComparisonTableModelImpl : LocalModel<Language_ComparisonTable, Int32> {
        protected override BeanBuilder GetBuilder() {
            return new Language_ComparisonTable();
        }
        protected override int GetBeanKey(Language_ComparisonTable bean) {
            return bean.id;
        }
    }

}
