/*
 * Gives LocalModel a fresh Gift_Sheet1 as its bean builder and keys each Gift_Sheet1 row by its ID
 * field as an Int32.
 */
using LocalModels.Bean;
using DataModel;
using System;
using UnityEngine;

namespace LocalModels.ModelImpl {
    public class Gift_Sheet1ModelImpl : LocalModel<Gift_Sheet1, Int32> {
        protected override BeanBuilder GetBuilder() {
            return new Gift_Sheet1();
        }
        protected override int GetBeanKey(Gift_Sheet1 bean) {
            return bean.ID;
        }
    }

}
