namespace IXROREL.BERT2 {

}
